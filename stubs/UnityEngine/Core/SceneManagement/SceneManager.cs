// Stand-in for the Unity engine (not rebuilt): scenes; a load builds the scene's root script from Player.Scenes.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_Handle;
        internal string m_Name;
        public string name => m_Name;
        public override bool Equals(object o) => o is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        static Scene s_Active;
        static int s_NextHandle;
        static readonly List<(string name, LoadSceneMode mode)> s_Pending = new List<(string, LoadSceneMode)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending.Add((sceneName, mode));
            // Outside a frame step the scene loads at once here, while Unity's LoadScene always
            // finishes in the next frame.
            if (!World.InStep) ProcessPending();
        }

        // Loads queued during a frame take effect at its end.
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                var (name, mode) = s_Pending[0];
                s_Pending.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    World.DestroyAllForSceneLoad();
                    s_Active = new Scene { m_Handle = ++s_NextHandle, m_Name = name };
                }
                if (Player.Scenes.TryGetValue(name, out var script) && script != null) Placeholders.Build(name, script, false, out _);
                sceneLoaded?.Invoke(mode == LoadSceneMode.Single ? s_Active : new Scene { m_Handle = ++s_NextHandle, m_Name = name }, mode);
            }
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Active = new Scene { m_Handle = ++s_NextHandle, m_Name = "" };
        }
    }
}
