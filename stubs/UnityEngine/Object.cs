// Stand-in for UnityEngine.Object: identity, fake-null after Destroy, Instantiate (serialized-state copy), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal int instanceId;
        internal bool destroyed;
        internal bool pendingDestroy;
        private string name_ = "";

        public Object()
        {
            instanceId = Runtime.NextId();
        }

        public string name { get => GetName(); set => SetName(value); }

        internal virtual string GetName() => name_;
        internal virtual void SetName(string value) => name_ = value ?? "";

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => instanceId;

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null && other != null)
            {
                return false;
            }
            return this == o;
        }

        // A destroyed object equals null, like Unity's fake-null objects.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null;
            bool bNull = b is null;
            if (aNull && bNull)
            {
                return true;
            }
            if (bNull)
            {
                return a.destroyed;
            }
            if (aNull)
            {
                return b.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        // Takes effect at the end of the frame (or once t seconds of scaled time have passed).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (t <= 0f)
            {
                obj.pendingDestroy = true;
            }
            Runtime.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Runtime.time + Math.Max(0f, t)));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null || go.destroyed)
            {
                return;
            }
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // Creation order. Inactive objects only when asked for.
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                return Runtime.gameObjects.Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy)).ToArray<Object>();
            }
            return Runtime.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)
                && (includeInactive || c.gameObject.activeInHierarchy)).ToArray<Object>();
        }
    }

    // Instantiate: copies a whole tree (of a GameObject or Component) and the serialized state of its components.
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            Runtime.holdDepth++;
            try
            {
                GameObject root = CopyObject(source, null, map, pairs);
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
                root.name = source.name + "(Clone)";
                root.transform.localPosition = source.transform.position;
                return map[original];
            }
            finally
            {
                Runtime.EndHold();
            }
        }

        // Pre-order, so new instance ids (creation order) follow the tree.
        private static GameObject CopyObject(GameObject source, GameObject parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Type[] transformType = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            GameObject copy = new GameObject(source.name, transformType);
            copy.activeSelf_ = source.activeSelf_;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (parent is object)
            {
                copy.transform.AttachTo(parent.transform);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));

            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                Runtime.Attach(copy, nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CopyObject(child.gameObject, copy, map, pairs);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth + 1));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy, whereas Unity's serializer gives a null array,
            // list or serializable class field an empty or default instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth));
                }
                return list;
            }
            if (depth > MaxDepth)
            {
                return t.IsValueType ? value : null;
            }
            if (t.IsValueType)
            {
                // GetValue already boxed a copy; only its reference-typed members need copying.
                CopyFields(value, value, map, depth);
                return value;
            }
            object instance;
            try
            {
                instance = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                instance = RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(value, instance, map, depth);
            return instance;
        }

        // Public or [SerializeField] instance fields of a serializable type, through the whole hierarchy.
        private static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
                {
                    return cached;
                }
                var list = new List<FieldInfo>();
                for (Type k = type; k != null && k != typeof(Object) && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
                {
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        {
                            continue;
                        }
                        if (IsSerializableType(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                FieldInfo[] result = list.ToArray();
                fieldCache[type] = result;
                return result;
            }
        }

        private static bool IsMarkedSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer || t == typeof(object))
            {
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            string ns = t.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal))
            {
                return false;
            }
            if (t.IsValueType)
            {
                return IsMarkedSerializable(t) || ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal);
            }
            return IsMarkedSerializable(t) && !t.IsAbstract && !t.IsGenericTypeDefinition;
        }
    }
}
