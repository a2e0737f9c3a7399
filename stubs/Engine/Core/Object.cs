// Stand-in for the Unity engine: UnityEngine.Object, its null rule, Instantiate, Destroy and lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return instanceId; }

        /// <summary>
        /// A null original falls through Clone to CopyPlain, which fails with a
        /// NullReferenceException at value.GetType(). Unity instead throws an ArgumentException
        /// saying the object to instantiate is null.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Instantiate(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Clone(original, parent, true);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is GameObject go) return ObjectCloner.CloneHierarchy(go, parent, worldPositionStays);
            if (original is Component c)
            {
                GameObject copy = ObjectCloner.CloneHierarchy(c.gameObject, parent, worldPositionStays);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            return (Object)ObjectCloner.CopyPlain(original, null);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject g in EngineHost.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                found.AddRange(g.components.Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)));
            }
            return found.ToArray();
        }
    }

    /// <summary>Instantiate's deep copy: the hierarchy, its components' serialized fields, inner references remapped.</summary>
    static class ObjectCloner
    {
        internal static GameObject CloneHierarchy(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CreateCopies(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component oc) CopyFields(oc, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            EngineHost.objects.AddRange(map.Values.OfType<GameObject>());
            copy.OnHierarchyActivated();
            return copy;
        }

        static GameObject CreateCopies(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original, original.transform.GetType());
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
                CreateCopies(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var fields)) return fields;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                            list.Add(f);
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            if (from is Transform tf) ((Transform)to).CopyLocal(tf);
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                if (!(from is Transform && f.DeclaringType == typeof(Transform)))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field value stays null in the copy. Unity's serializer gives a clone an empty
            // string for a null string field, and a fresh instance for a null field whose type is
            // a Serializable class.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            // Through the map, two fields that point at the same plain Serializable object point
            // at one shared copy here, and a cycle is copied as a cycle. Unity serializes such
            // objects inline, so its clone gets a separate copy for each field.
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object || value is Delegate) return value;
            Type type = value.GetType();
            if (type.IsArray)
            {
                var src = (Array)value;
                var arr = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            // A value of a class not marked Serializable is handed over by reference, so the
            // original and the copy share one instance. Unity does not serialize such a field, so
            // its clone keeps what its own constructor and initializers set.
            if (type.IsValueType || !type.IsSerializable) return value;
            return CopyPlain(value, map);
        }

        internal static object CopyPlain(object value, Dictionary<object, object> map)
        {
            map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            object copy = Activator.CreateInstance(value.GetType(), true);
            map[value] = copy;
            for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }
    }
}
