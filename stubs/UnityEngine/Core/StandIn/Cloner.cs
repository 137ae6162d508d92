// Stand-in for the Unity engine (not rebuilt): Instantiate as a deep copy of a hierarchy and its scripts' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly FieldInfo s_Enabled = typeof(Behaviour).GetField("m_Enabled", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static void SetTemplate(GameObject go, bool template)
        {
            go.m_Template = template;
            foreach (var ch in go.m_Transform.m_Children) SetTemplate(ch.gameObject, template);
        }

        public static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component)) return CloneAsset(original);
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            World.Suspended++;
            try
            {
                copy = CloneTree(srcGo, null, map);
                foreach (var kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                copy.name = srcGo.name + "(Clone)";
                Vector3 wp = srcGo.transform.position; Quaternion wr = srcGo.transform.rotation;
                SetTemplate(copy, false);
                if (parent != null) copy.m_Transform.SetParent(parent, false);
                if (pos.HasValue) { copy.m_Transform.position = pos.Value; copy.m_Transform.rotation = rot.Value; }
                else if (parent != null && worldStays) { copy.m_Transform.position = wp; copy.m_Transform.rotation = wr; }
            }
            finally { World.Suspended--; }
            if (copy.IsLive && copy.activeInHierarchy) World.Activate(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, parent, true, src.m_Transform is RectTransform);
            go.m_ActiveSelf = src.m_ActiveSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go; map[src.m_Transform] = go.m_Transform;
            var st = src.m_Transform; var dt = go.m_Transform;
            dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && dt is RectTransform dr)
            { dr.m_AnchorMin = sr.m_AnchorMin; dr.m_AnchorMax = sr.m_AnchorMax; dr.m_SizeDelta = sr.m_SizeDelta; dr.m_Pivot = sr.m_Pivot; }
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc;
                try { cc = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); continue; }
                cc.m_GameObject = go; go.m_Components.Add(cc); map[c] = cc;
            }
            foreach (var ch in src.m_Transform.m_Children) CloneTree(ch.gameObject, go.m_Transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) s_Enabled.SetValue(dst, b.enabled);
            CopyObjectFields(src, dst, src.GetType(), map, 0);
        }

        static void CopyObjectFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = Placeholders.IsEngineType(t);
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                    {   // listeners added at run time are not copied, as in the engine; the copy gets an event of its own
                        var ev = f.GetValue(src);   // with the persistent calls, each on the copy of its object
                        if (ev != null && f.GetValue(dst) == null) f.SetValue(dst, Activator.CreateInstance(ev.GetType(), true));
                        if (ev is UnityEventBase se) foreach (var p in se.m_PersistentCalls)
                            ((UnityEventBase)f.GetValue(dst)).m_PersistentCalls.Add(new KeyValuePair<Object, MethodInfo>(map.TryGetValue(p.Key, out var m) ? (Object)m : p.Key, p.Value));
                        continue;
                    }
                    if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Placeholders.SerializableType(f.FieldType))) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, depth, engine));
                }
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth, bool engine)
        {
            switch (v)
            {
                // Null stays null in the copy; Unity's serializer turns a null serialized array,
                // List or plain serializable class field into an empty or default instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 8) return v;
            if (t.IsValueType) return Placeholders.IsEngineType(t) || !t.IsDefined(typeof(SerializableAttribute), false) ? v : CloneSerializable(v, map, depth);
            // Reuses the copy already made for the same object, so shared references and cycles
            // stay shared in the clone; Unity copies plain serializable classes by value, so
            // without SerializeReference two fields pointing to one object end up with separate
            // copies.
            if (map.TryGetValue(v, out var seen)) return seen;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), map, depth + 1, engine), i);
                return na;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || engine && v is IDictionary))
            {
                var n = Activator.CreateInstance(t);
                map[v] = n;
                if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)n)[CloneValue(e.Key, map, depth + 1, engine)] = CloneValue(e.Value, map, depth + 1, engine);
                else foreach (var e in (IList)v) ((IList)n).Add(CloneValue(e, map, depth + 1, engine));
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate)) return CloneSerializable(v, map, depth);
            return v;
        }

        static object CloneSerializable(object v, Dictionary<object, object> map, int depth)
        {
            var t = v.GetType();
            object n = RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType) map[v] = n;
            for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Fields))
                    if (!f.IsLiteral) f.SetValue(n, CloneValue(f.GetValue(v), map, depth + 1, true));
            return n;
        }

        static Object CloneAsset(Object original)
        {
            // Copies the asset field by field and gives it new arrays, but lists and serializable
            // class fields stay shared with the original; Unity's Instantiate of a
            // ScriptableObject copies all of its serialized data.
            var copy = original.ShallowCopy();
            foreach (var t in AllTypes(copy.GetType()))
                foreach (var f in t.GetFields(Fields))
                    if (f.FieldType.IsArray && f.GetValue(copy) is Array a) f.SetValue(copy, a.Clone());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static IEnumerable<Type> AllTypes(Type t) { for (; t != null && t != typeof(object); t = t.BaseType) yield return t; }
    }
}
