// Stand-in for the Unity engine (not rebuilt): the host API that starts a fresh world, runs frames and sends pointer input.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Player
    {
        public static float FrameStep { get; set; } = 1f / 30f;
        public static string ResourcesFolder { get; set; }
        public static string PersistentDataPath { get; set; }
        public static Dictionary<string, Type> Scenes { get; } = new Dictionary<string, Type>();
        public static Dictionary<string, Type> Prefabs { get; } = new Dictionary<string, Type>();
        // Called when a prefab is first loaded, with its (not live) root, so that the table can place the objects its scripts read.
        public static Action<string, GameObject> PrefabBuilt { get; set; }
        public static List<string> Logs { get; } = new List<string>();
        public static bool Echo { get; set; }
        public static event Action OnReset;

        public static void Reset(string persistentDataPath)
        {
            World.DestroyAllLive();
            World.ResetAll();
            Resources.Clear();
            SceneManager.Reset();
            EventSystem.current = null;
            PointerInput.Reset();
            Time.Reset();
            Input.Reset();
            Random.InitState(0);
            Logs.Clear();
            PersistentDataPath = persistentDataPath;
            if (!string.IsNullOrEmpty(persistentDataPath)) Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Reload();
            OnReset?.Invoke();
            var es = new GameObject("EventSystem");
            es.AddComponent<EventSystem>();
            Object.DontDestroyOnLoad(es);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) World.Frame();
        }

        // The engine's OnApplicationPause / OnApplicationQuit messages, sent to every live script.
        public static void ApplicationPause(bool paused) => World.Broadcast("OnApplicationPause", paused);
        public static void ApplicationQuit() => World.Broadcast("OnApplicationQuit");

        static void Frame(Action input)
        {
            World.BeforeUpdate = input;
            try { World.Frame(); } finally { World.BeforeUpdate = null; }
        }

        public static void Click(GameObject go)
        {
            if (Object.IsNull(go) || !go.IsLive || !go.activeInHierarchy)
            { Debug.LogWarning($"Player.Click: '{(ReferenceEquals(go, null) ? "null" : go.name)}' is not an active object in the world"); return; }
            var pos = PointerInput.ScreenPoint(go);
            Input.SetPointer(pos, TouchPhase.Began);
            Frame(() => PointerInput.Press(pos, go));
            Input.SetPointer(pos, TouchPhase.Ended);
            Frame(() => PointerInput.Release(pos, go.activeInHierarchy ? go : null));
        }

        // Where the object is on the screen (a UI rect's centre, else its position through the main camera).
        public static Vector2 ScreenPoint(GameObject go) => PointerInput.ScreenPoint(go);

        // The top UI object that a touch at the screen point reaches (null if none).
        public static GameObject Hit(Vector2 screenPos) => PointerInput.Raycast(screenPos);

        // A drag that presses on the object itself (as Click does) and is let go over the target.
        public static void Drag(GameObject go, GameObject target, int steps) => Drag(go, ScreenPoint(target), steps);

        // The same, let go at a screen point.
        public static void Drag(GameObject go, Vector2 to, int steps)
        {
            Vector2 from = ScreenPoint(go);
            Input.SetPointer(from, TouchPhase.Began);
            Frame(() => PointerInput.Press(from, go));
            Move(from, to, steps);
            PointerUp(to);
        }

        public static void PointerDown(Vector2 screenPos)
        {
            Input.SetPointer(screenPos, TouchPhase.Began);
            Frame(() => PointerInput.Press(screenPos, PointerInput.Raycast(screenPos)));
        }

        public static void PointerUp(Vector2 screenPos)
        {
            Input.SetPointer(screenPos, TouchPhase.Ended);
            Frame(() => PointerInput.Release(screenPos, PointerInput.Raycast(screenPos)));
        }

        public static void Drag(Vector2 from, Vector2 to, int steps)
        {
            PointerDown(from);
            Move(from, to, steps);
            PointerUp(to);
        }

        static void Move(Vector2 from, Vector2 to, int steps)
        {
            steps = Math.Max(1, steps);
            for (int i = 1; i <= steps; i++)
            {
                var p = Vector2.Lerp(from, to, (float)i / steps);
                Input.SetPointer(p, TouchPhase.Moved);
                Frame(() => PointerInput.Move(p, PointerInput.Raycast(p)));
            }
        }
    }
}
