// Stand-in for UnityEngine's Component, Behaviour, Transform and RectTransform (positions ignore scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go_;
        internal bool awoken;

        public GameObject gameObject => go_;
        public Transform transform => go_?.transform_;

        internal override string GetName() => go_ is null ? base.GetName() : go_.name;

        internal override void SetName(string value)
        {
            if (go_ is null)
            {
                base.SetName(value);
            }
            else
            {
                go_.name = value;
            }
        }

        public string tag { get => go_?.tag; set => go_.tag = value; }

        public bool CompareTag(string tag) => go_ is object && go_.CompareTag(tag);

        public T GetComponent<T>() => go_ is null ? default(T) : go_.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go_?.GetComponentsInChildren<T>(includeInactive) ?? new T[0];
        public T GetComponentInParent<T>(bool includeInactive = false) => go_ is null ? default(T) : go_.GetComponentInParent<T>(includeInactive);

        // Engine hooks for the built-in components (called when the component starts or stops counting as enabled).
        internal virtual void OnEngineEnable()
        {
        }

        internal virtual void OnEngineDisable()
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool enabledCalled;
        internal bool started;
        internal bool startQueued;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Runtime.Sync(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && go_ is object && go_.activeInHierarchy;
    }

    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Vector3 position
        {
            get => parent_ is null ? m_LocalPosition : parent_.position + m_LocalPosition;
            // Unlike Unity, which also applies the parent's rotation, the world position here is
            // just the parent's world position plus the local position.
            set => m_LocalPosition = parent_ is null ? value : value - parent_.position;
        }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Transform parent => parent_;

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parent_ is object)
                {
                    t = t.parent_;
                }
                return t;
            }
        }

        public int childCount => children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (destroyed)
            {
                return;
            }
            Vector3 worldPosition = position;
            if (!ReferenceEquals(p, parent_))
            {
                AttachTo(p);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
            }
            Runtime.SyncTree(go_);
        }

        // Re-parents without keeping the world position and without activation callbacks.
        internal void AttachTo(Transform p)
        {
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // Root objects keep creation order.
        public void SetSiblingIndex(int index)
        {
            if (parent_ is null)
            {
                return;
            }
            List<Transform> list = parent_.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        /// <summary>
        /// Unlike Unity, anchoredPosition here is simply localPosition, with no account taken of
        /// anchors, pivot or the parent's rect.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
