// Stand-in for UnityEngine.UI's ScrollRect: drags move the content on the scrolling axes (no inertia or elasticity).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;

        protected virtual void Start()
        {
        }

        // Only the axes that scroll take the new position.
        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            Vector2 current = content.anchoredPosition;
            Vector2 next = new Vector2(horizontal ? position.x : current.x, vertical ? position.y : current.y);
            if (next != current)
            {
                content.anchoredPosition = next;
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null && eventData != null)
            {
                Vector2 delta = eventData.delta;
                SetContentAnchoredPosition(content.anchoredPosition + new Vector2(horizontal ? delta.x : 0f, vertical ? delta.y : 0f));
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
