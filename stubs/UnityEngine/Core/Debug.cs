// Stand-in for UnityEngine.Debug (Unity engine): log lines go to StandIn.Host.Out; drawing does nothing.
using System;
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Out.WriteLine(Text(message));
        }

        /// <summary>
        /// Unity adds no text prefix to warnings or errors; it marks them with a LogType instead.
        /// </summary>
        public static void LogWarning(object message)
        {
            Host.Out.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Host.Out.WriteLine("Error: " + Text(message));
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
