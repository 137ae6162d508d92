// Stand-in for the Unity engine (not rebuilt): Debug logging into Player.Logs (and the console when Player.Echo).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string kind, object message)
        {
            var line = $"[{kind}] {message}";
            Player.Logs.Add(line);
            if (Player.Echo) Console.WriteLine(line);
        }

        public static void Log(object message) => Write("Log", message);
        /// <summary>
        /// The context argument of these overloads is ignored here, while Unity links the log entry
        /// to that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Write("Log", message);
        public static void LogFormat(string format, params object[] args) => Write("Log", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarning(object message, Object context) => Write("Warning", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning", string.Format(format, args));
        public static void LogError(object message) => Write("Error", message);
        public static void LogError(object message, Object context) => Write("Error", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error", string.Format(format, args));
        public static void LogException(Exception exception) => Write("Exception", exception);
        public static void LogException(Exception exception, Object context) => Write("Exception", exception);

        /// <summary>
        /// Empty here; Unity draws these lines and rays in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
