// Stand-in for the Unity engine (not rebuilt): GameObject (components, active state, tags, Find).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Template;
        internal bool m_DontDestroy;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null, false) { }
        public GameObject(string name, params Type[] components) : this(name, null, false)
        { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, Transform parent, bool template, bool rect = false)
        {
            this.name = name;
            m_Template = template;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            World.Register(this);
            if (parent != null) m_Transform.SetParent(parent, false);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here and null becomes Untagged, while Unity throws when set to a
        /// tag that is not defined in the project.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool CompareTag(string t) => m_Tag == t;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && !m_Template && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        internal bool IsLive => !m_Destroyed && !m_Transform.root.gameObject.m_Template;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (IsLive && was != activeInHierarchy) { if (value) World.Activate(this); else World.Deactivate(this); }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => World.AddComponent(this, type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        { foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type)
        { foreach (var c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(l, false, false); return l.ToArray(); }
        public Component[] GetComponents(Type type) => Cast(type, GetComponents<Component>());
        public void GetComponents<T>(List<T> results) { results.Clear(); Collect(results, false, false); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        { var a = GetComponentsInChildren(type, includeInactive); return a.Length > 0 ? a[0] : null; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, true, includeInactive); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); Collect(results, true, includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Cast(type, GetComponentsInChildren<Component>(includeInactive));

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy || t.gameObject.m_Template) { var c = t.gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }

        void Collect<T>(List<T> into, bool children, bool includeInactive)
        {
            if (children && !includeInactive && !activeInHierarchy && !m_Template) return;
            foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) into.Add(t);
            if (!children) return;
            foreach (var ch in m_Transform.m_Children)
                if (includeInactive || ch.gameObject.m_ActiveSelf) ch.gameObject.Collect(into, true, includeInactive);
        }
        static Component[] Cast(Type type, Component[] all) => Array.FindAll(all, c => type.IsInstanceOfType(c));

        // Calls the named method with no arguments on every script of this object, as the engine does.
        public void SendMessage(string methodName)
        {
            bool found = false;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed && Messages.Find(c.GetType(), methodName, 0) != null) { found = true; Messages.Send(c, methodName); }
            if (!found) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in World.LiveObjects())
                    if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
                    { var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform; if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
                return null;
            }
            foreach (var go in World.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        { foreach (var go in World.LiveObjects()) if (go.m_Tag == tag && go.activeInHierarchy) return go; return null; }
    }
}
