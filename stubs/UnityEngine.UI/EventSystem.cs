// Stand-in for UnityEngine.EventSystems: the event system, pointer event data and raycast results.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem current_;

        // Never null: made on first use (on a DontDestroyOnLoad object) when none is alive.
        public static EventSystem current
        {
            get
            {
                if (current_ == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    current_ = go.AddComponent<EventSystem>();
                }
                return current_;
            }
        }

        protected virtual void OnEnable()
        {
            if (current_ == null)
            {
                current_ = this;
            }
        }

        // No UI is drawn, so a raycast never hits anything: the list is left empty.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public struct RaycastResult
    {
    }
}
