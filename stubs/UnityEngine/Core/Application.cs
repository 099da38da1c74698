// Stand-in for UnityEngine.Application (Unity engine): a plain working replacement.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Application
    {
        // The folder named by GAME_DATA_PATH, else "data" in the current directory; created if missing.
        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying => true;

        // Sends OnApplicationQuit to the live behaviours and sets Host.QuitRequested.
        public static void Quit()
        {
            Host.Quit();
        }
    }
}
