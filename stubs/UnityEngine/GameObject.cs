// Stand-in for UnityEngine.GameObject: activation, tag and layer, components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transform_;
        internal bool activeSelf_ = true;
        internal bool dontDestroyOnLoad;
        private string tag_ = "Untagged";

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        // typeof(RectTransform) among the types gives a RectTransform instead of a Transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Runtime.gameObjects.Add(this);
            transform_ = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Runtime.Attach(this, transform_);
        }

        public Transform transform => transform_;
        public bool activeSelf => activeSelf_;

        public bool activeInHierarchy
        {
            get
            {
                for (GameObject g = this; g is object; g = g.transform_.parent_?.go_)
                {
                    if (!g.activeSelf_ || g.destroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Any non-empty tag is accepted here, where Unity throws for a tag that is not defined.
        /// </summary>
        public string tag { get => tag_; set => tag_ = string.IsNullOrEmpty(value) ? "Untagged" : value; }

        /// <summary>
        /// Any int is stored here, where Unity rejects layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag) => tag_ == tag;

        public void SetActive(bool value)
        {
            if (destroyed || activeSelf_ == value)
            {
                return;
            }
            activeSelf_ = value;
            Runtime.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (destroyed)
            {
                return null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Runtime.Attach(this, c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        // Depth first, this object first.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            result.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in go.transform_.children.ToArray())
            {
                CollectInChildren(child.go_, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform_; t is object; t = t.parent_)
            {
                if (includeInactive || t.go_.activeInHierarchy)
                {
                    T found = t.go_.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }
    }
}
