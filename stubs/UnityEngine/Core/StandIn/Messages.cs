// Stand-in for the Unity engine (not rebuilt): finds and calls script messages (Awake, Update ...) by name, as the engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_Cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition) { m = mi; break; }
                if (m != null) break;
            }
            return s_Cache[key] = m;
        }

        public static void Send(Object target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            object r;
            try { r = m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); return; }
            catch (Exception e) { Debug.LogException(e, target); return; }
            // Any message whose method returns an IEnumerator starts a coroutine here, Awake and
            // Update included, while Unity runs only some messages, such as Start, as coroutines.
            if (r is System.Collections.IEnumerator it && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                Coroutines.Start(mb, it);
        }
    }
}
