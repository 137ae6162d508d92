// Stand-in for the Unity engine (not rebuilt): the world of objects, their lifecycle messages and the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    internal static class World
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Live = new List<Component>();
        static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
        internal static bool InStep;
        internal static int Suspended;
        internal static Action BeforeUpdate;

        public static void Register(GameObject go) => s_Objects.Add(go);

        public static IEnumerable<GameObject> LiveObjects()
        { foreach (var go in s_Objects.ToArray()) if (go.IsLive) yield return go; }

        public static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                else foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        public static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (var go in s_Objects) { if (go.m_Transform == t) return i; if (go.m_Transform.m_Parent == null) i++; }
            return -1;
        }

        static bool NeedsRect(Type t)
        {
            // Any UIBehaviour but EventSystem, input modules included, gets a RectTransform here,
            // though Unity converts the Transform only when a RequireComponent asks for one.
            if (t.Namespace == "UnityEngine.UI" || typeof(UIBehaviour).IsAssignableFrom(t) && t != typeof(EventSystem) || t.Name == "Canvas") return true;
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 == typeof(RectTransform) || r.m_Type1 == typeof(RectTransform) || r.m_Type2 == typeof(RectTransform)) return true;
            return false;
        }

        public static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            { Debug.LogError($"AddComponent: '{type}' is not a component type that can be added"); return null; }
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) return MakeRect(go);
            if (NeedsRect(type)) MakeRect(go);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && !req.IsAbstract && go.GetComponent(req) == null) AddComponent(go, req);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (Suspended == 0 && go.IsLive && go.activeInHierarchy) Wake(c);
            return c;
        }

        static RectTransform MakeRect(GameObject go)
        {
            var old = go.m_Transform;
            if (old is RectTransform rt) return rt;
            var n = new RectTransform { m_GameObject = go, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale, m_Parent = old.m_Parent };
            n.m_Children.AddRange(old.m_Children);
            foreach (var ch in n.m_Children) ch.m_Parent = n;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = n;
            go.m_Components[go.m_Components.IndexOf(old)] = n;
            go.m_Transform = n;
            old.m_Destroyed = true;
            return n;
        }

        static void Wake(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is Transform) return;
                s_Live.Add(c);
                Messages.Send(c, "Awake");
            }
            if (!c.m_Destroyed && !c.m_EnableSent && c.IsEnabled && c.m_GameObject.activeInHierarchy && !(c is Transform))
            { c.m_EnableSent = true; Messages.Send(c, "OnEnable"); }
        }

        static void Disable(Component c)
        {
            if (!c.m_EnableSent) return;
            c.m_EnableSent = false;
            Messages.Send(c, "OnDisable");
        }

        static void Subtree(GameObject go, bool onlyActive, List<GameObject> into)
        {
            into.Add(go);
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (!onlyActive || ch.gameObject.m_ActiveSelf) Subtree(ch.gameObject, onlyActive, into);
        }

        public static void Activate(GameObject go)
        {
            if (Suspended > 0) return;
            var list = new List<GameObject>(); Subtree(go, true, list);
            foreach (var g in list)
                foreach (var c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && g.activeInHierarchy) Wake(c);
        }

        public static void Deactivate(GameObject go)
        {
            if (Suspended > 0) return;
            var list = new List<GameObject>(); Subtree(go, true, list);
            foreach (var g in list)
            {
                foreach (var c in g.m_Components.ToArray()) Disable(c);
                Coroutines.StopAll(g);
            }
        }

        public static void EnableChanged(Behaviour b)
        {
            if (b.enabled) Wake(b); else Disable(b);
        }

        public static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.IsLive && go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        public static void Destroy(Object o, float t)
        {
            if (Object.IsNull(o)) return;
            // A zero delay outside a frame step destroys at once, OnDestroy included, while Unity
            // defers every Destroy until after the current Update loop.
            if (t <= 0f && !InStep) { DestroyNow(o); return; }
            s_PendingDestroy.Add((o, Time.time + Mathf.Max(t, 0f)));
        }

        public static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go)
            {
                var list = new List<GameObject>(); Subtree(go, false, list);
                foreach (var g in list)
                    foreach (var c in g.m_Components.ToArray()) Disable(c);
                foreach (var g in list)
                {
                    Coroutines.StopAll(g);
                    foreach (var c in g.m_Components.ToArray()) if (c.m_Awoken && !(c is Transform)) Messages.Send(c, "OnDestroy");
                }
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                foreach (var g in list)
                {
                    foreach (var c in g.m_Components) { c.m_Destroyed = true; s_Live.Remove(c); }
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                Disable(c);
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                if (c.m_Awoken) Messages.Send(c, "OnDestroy");
                c.m_Destroyed = true;
                s_Live.Remove(c);
                c.m_GameObject?.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static bool Runnable(Component c)
            => !c.m_Destroyed && c.m_Awoken && c.IsEnabled && c.m_GameObject.activeInHierarchy && c.m_GameObject.IsLive;

        static void Pass(Component[] snapshot, string message)
        {
            foreach (var c in snapshot)
                if (c.m_Started && Runnable(c)) Messages.Send(c, message);
        }

        public static void Broadcast(string message, params object[] args)
        {
            foreach (var c in s_Live.ToArray())
                if (!c.m_Destroyed && c.m_GameObject.IsLive && c.m_GameObject.activeInHierarchy) Messages.Send(c, message, args);
        }

        public static void Frame()
        {
            if (InStep) throw new InvalidOperationException("Player.Step called inside a frame");
            InStep = true;
            try
            {
                Time.Advance(Player.FrameStep);
                BeforeUpdate?.Invoke();
                var snapshot = s_Live.ToArray();
                foreach (var c in snapshot)
                    if (!c.m_Started && Runnable(c)) { c.m_Started = true; Messages.Send(c, "Start"); }
                // FixedUpdate runs exactly once per frame here, whatever the frame step, while
                // Unity runs it zero or more times a frame, as the fixed timestep sets.
                Pass(snapshot, "FixedUpdate");
                Pass(snapshot, "Update");
                Coroutines.Tick(false);
                Pass(s_Live.ToArray(), "LateUpdate");
                SceneManagement.SceneManager.ProcessPending();
                Coroutines.Tick(true);
                ProcessDestroys();
            }
            finally { InStep = false; Input.EndFrame(); }
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_PendingDestroy.FindAll(p => p.time <= Time.time + 1e-5f);
                if (due.Count == 0) return;
                s_PendingDestroy.RemoveAll(p => p.time <= Time.time + 1e-5f);
                foreach (var p in due) DestroyNow(p.obj);
            }
        }

        public static void DestroyAllForSceneLoad()
        {
            foreach (var go in LiveObjects())
                if (go.m_Transform.m_Parent == null && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
        }

        // The engine's shutdown: every live root (DontDestroyOnLoad ones too) gets OnDisable and OnDestroy.
        public static void DestroyAllLive()
        {
            InStep = false;
            foreach (var go in LiveObjects())
                if (go.m_Transform.m_Parent == null && !go.m_Destroyed) DestroyNow(go);
        }

        public static void ResetAll()
        {
            foreach (var go in s_Objects) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
            s_Objects.Clear(); s_Live.Clear(); s_PendingDestroy.Clear();
            Coroutines.Clear();
            InStep = false; Suspended = 0;
        }
    }
}
