// Stand-in for the Unity engine (not rebuilt): blank placeholders for the serialized references a scene or prefab would set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Placeholders
    {
        /// <summary>
        /// Nested plain serializable classes are created and filled at most three levels down,
        /// while Unity's serializer builds them down to a depth limit of ten.
        /// </summary>
        public const int MaxDepth = 3;

        // Creates a GameObject (not live while built) holding a script of the given type, with its placeholders filled.
        public static GameObject Build(string name, Type script, bool template, out Component comp)
        {
            var go = new GameObject(name, null, true, true);
            comp = script == null ? null : go.AddComponent(script);
            if (comp != null && !IsEngineType(script)) Fill(comp, comp.transform, MaxDepth);
            if (!template) { Cloner.SetTemplate(go, false); if (go.activeInHierarchy) World.Activate(go); }
            return go;
        }

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly && t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        static bool IsSerialized(FieldInfo f)
            => !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
               && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);

        internal static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and lists nest here, so int[][] or a List of arrays counts as serialized,
            // unlike Unity, which does not serialize a collection of collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            if (t.IsValueType && IsEngineType(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) || typeof(Events.UnityEventBase).IsAssignableFrom(t);
        }

        static void Fill(object target, Transform owner, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                var ft = f.FieldType;
                var cur = f.GetValue(target);
                if (cur is Object o && !Object.IsNull(o)) continue;
                if (cur != null && !(cur is Object)) { if (depth > 0 && IsPlainSerializable(ft)) Fill(cur, owner, depth - 1); continue; }
                object v = null;
                if (ft == typeof(string)) v = "";
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType) v = Activator.CreateInstance(ft);
                else if (typeof(Object).IsAssignableFrom(ft)) v = MakeObject(ft, f.Name, owner, depth);
                else if (IsPlainSerializable(ft) && depth > 0)
                {
                    try { v = Activator.CreateInstance(ft, true); } catch { v = null; }
                    if (v != null) Fill(v, owner, depth - 1);
                }
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) v = Activator.CreateInstance(ft, true);
                if (v != null) f.SetValue(target, v);
            }
        }

        static bool IsPlainSerializable(Type t)
            => t.IsClass && !typeof(Object).IsAssignableFrom(t) && !IsEngineType(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;

        static object MakeObject(Type ft, string fieldName, Transform owner, int depth)
        {
            if (ft.IsAbstract) return null;
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                var go = new GameObject(fieldName, owner, owner.gameObject.m_Template, true);
                if (ft == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(ft)) return go.AddComponent(ft);
                var c = go.AddComponent(ft);
                if (c != null && depth > 0 && !IsEngineType(ft)) Fill(c, go.transform, depth - 1);
                return c;
            }
            return Resources.Blank(ft, fieldName);
        }
    }
}
