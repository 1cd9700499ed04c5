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
            if (p is object && (p.destroyed || p == this || p.IsChildOf(this)))
            {
                Debug.LogError("Cannot set the parent of " + name + " to itself, one of its children or a destroyed object.");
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

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t is object; t = t.parent_)
            {
                if (ReferenceEquals(t, p))
                {
                    return true;
                }
            }
            return false;
        }

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parent_ is null ? RootSiblings().IndexOf(this) : parent_.children.IndexOf(this);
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

        private static List<Transform> RootSiblings()
        {
            var roots = new List<Transform>();
            foreach (GameObject g in Runtime.gameObjects)
            {
                if (!g.destroyed && g.transform_.parent_ is null)
                {
                    roots.Add(g.transform_);
                }
            }
            return roots;
        }

        // AddComponent<RectTransform>() on a plain object swaps its Transform for a RectTransform.
        internal void ReplaceWith(Transform replacement)
        {
            replacement.m_LocalPosition = m_LocalPosition;
            replacement.m_LocalScale = m_LocalScale;
            replacement.parent_ = parent_;
            if (parent_ is object)
            {
                parent_.children[parent_.children.IndexOf(this)] = replacement;
            }
            replacement.children.AddRange(children);
            foreach (Transform c in children)
            {
                c.parent_ = replacement;
            }
            GameObject go = go_;
            Runtime.components.Remove(this);
            go.components.Remove(this);
            destroyed = true;
            go.transform_ = replacement;
            Runtime.Attach(go, replacement);
            go.components.Remove(replacement);
            go.components.Insert(0, replacement);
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

        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
