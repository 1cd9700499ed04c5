// Stand-in for UnityEngine.UI's ScrollRect: drags move the content on both axes (no inertia or elasticity).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        protected virtual void Start()
        {
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (position != content.anchoredPosition)
            {
                content.anchoredPosition = position;
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null && eventData != null)
            {
                // Moves by the raw delta; Unity maps pointer positions into the viewport's local
                // space.
                SetContentAnchoredPosition(content.anchoredPosition + eventData.delta);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
