// Stand-in for the Unity engine (not rebuilt): Resources.Load from the prefab table, the data files folder, or blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        internal static void Clear() => s_Cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            var type = systemTypeInstance ?? typeof(Object);
            if (s_Cache.TryGetValue((path, type), out var hit) && !Object.IsNull(hit)) return hit;
            var obj = Find(path, type);
            if (obj != null) s_Cache[(path, type)] = obj;
            return obj;
        }

        static Object Find(string path, Type type)
        {
            string name = Path.GetFileName(path.TrimEnd('/'));
            bool goLike = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (goLike && Player.Prefabs.TryGetValue(path, out var root))
            {
                var go = Template(path, root);
                return type == typeof(Object) || type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            // Where no asset exists, a component, a GameObject or another concrete type still
            // comes back as a new placeholder here, while Unity's Resources.Load returns null for
            // a path with nothing at it.
            if (typeof(Component).IsAssignableFrom(type))
                return type.IsAbstract ? null : Placeholders.Build(name, type, true, out var comp) == null ? null : comp;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var file = DataFile(path);
                if (file != null) return new TextAsset(name, File.ReadAllBytes(file));
            }
            if (type == typeof(Object) || type == typeof(GameObject)) return Template(path, null);
            return Blank(type, name);
        }

        static GameObject Template(string path, Type root)
        {
            if (s_Cache.TryGetValue((path, typeof(GameObject)), out var t) && !Object.IsNull(t)) return (GameObject)t;
            var go = Placeholders.Build(Path.GetFileName(path), root, true, out _);
            s_Cache[(path, typeof(GameObject))] = go;
            Player.PrefabBuilt?.Invoke(path, go);
            return go;
        }

        static string DataFile(string path)
        {
            var folder = Player.ResourcesFolder;
            if (string.IsNullOrEmpty(folder)) return null;
            var dir = Path.GetDirectoryName(Path.Combine(folder, path));
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            foreach (var f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")) return f;
            return null;
        }

        internal static Object Blank(Type type, string name)
        {
            if (type.Name == "Texture" && type.Namespace == "UnityEngine") type = type.Assembly.GetType("UnityEngine.Texture2D") ?? type;
            if (type.IsAbstract || type == typeof(Object)) return null;
            Object o;
            try
            {
                o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            }
            catch (Exception) { return null; }
            o.name = name;
            return o;
        }

        /// <summary>
        /// Does nothing here; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// Finished at once here, with nothing unloaded.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }
}
