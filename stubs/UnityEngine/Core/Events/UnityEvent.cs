// Stand-in for the Unity engine (not rebuilt): UnityEvent and UnityAction (listeners added at run time, and the persistent calls that a scene or prefab holds).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_Calls = new List<Delegate>();
        // A method of an object of the scene or prefab; Instantiate gives the copy's event the copy's object.
        internal readonly List<KeyValuePair<Object, MethodInfo>> m_PersistentCalls = new List<KeyValuePair<Object, MethodInfo>>();
        protected void Add(Delegate d) { if (d != null) m_Calls.Add(d); }
        protected Delegate[] Calls => m_Calls.ToArray();
        public void RemoveAllListeners() => m_Calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke()
        {
            foreach (var p in m_PersistentCalls.ToArray()) if (p.Key != null) p.Value.Invoke(p.Key, null);
            foreach (UnityAction c in Calls) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls) c(arg0); }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine;
    using UnityEngine.Events;

    // The editor's way to give an event a persistent call, as a scene or prefab holds it: the player's table uses it.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            if (!(call.Target is Object target)) throw new ArgumentException("The call's target is not an Object of the scene.");
            unityEvent.m_PersistentCalls.Add(new KeyValuePair<Object, MethodInfo>(target, call.Method));
        }
    }
}
