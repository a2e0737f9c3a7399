// Stand-in for the Unity engine: GameObject, its component list, activation and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad, isAsset;
        bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag is set that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            AddTransform(typeof(Transform));
            EngineHost.objects.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        internal GameObject(GameObject original, Type transformType)
        {
            name = original.name;
            tag = original.tag;
            layer = original.layer;
            active = original.active;
            AddTransform(transformType);
        }

        void AddTransform(Type type)
        {
            var t = (Transform)Activator.CreateInstance(type, true);
            t.gameObject = this;
            components.Add(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    var rt = new RectTransform { gameObject = this };
                    rt.TakeOver(transform);
                    components[0] = rt;
                }
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            if (activeInHierarchy) EngineHost.Activate(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores SetActive here, unlike Unity, where using a
            // destroyed GameObject throws a MissingReferenceException.
            if (active == value || destroyed) return;
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            if (!value && parentActive) OnHierarchyDeactivating();
            active = value;
            if (value && parentActive) OnHierarchyActivated();
        }

        internal void OnHierarchyActivated()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) EngineHost.Activate(c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.OnHierarchyActivated();
        }

        internal void OnHierarchyDeactivating()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) EngineHost.Deactivate(c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.OnHierarchyDeactivating();
        }

        public bool CompareTag(string value) { return tag == value; }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
                EngineHost.Call(m, methodName, value == null ? null : new[] { value }, true);
        }
        public void BroadcastMessage(string methodName)
        {
            foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>()) EngineHost.Call(m, methodName, null, true);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                GameObject root = EngineHost.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                Transform t = root == null ? null : parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return EngineHost.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            OnHierarchyDeactivating();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) EngineHost.SendDestroy(c);
            transform.SetParentRaw(null);
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            EngineHost.objects.Remove(this);
        }
    }
}
