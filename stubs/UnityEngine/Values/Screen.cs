// Stand-in for UnityEngine.Screen, Resolution and FullScreenMode (Unity engine): plain holders of the
// window settings; a change applies at the end of the frame and is kept in PlayerPrefs, as the player
// keeps it, to be read again after Host.Reset.
using StandIn;

namespace UnityEngine
{
    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        // The player keeps the chosen window settings in PlayerPrefs and restores them on the next start.
        private const string WidthKey = "Screenmanager Resolution Width";
        private const string HeightKey = "Screenmanager Resolution Height";
        private const string FullScreenKey = "Screenmanager Fullscreen mode";

        private static int s_Width;
        private static int s_Height;
        private static bool s_FullScreen;
        private static bool s_Loaded;
        private static bool s_Pending;
        private static int s_NextWidth;
        private static int s_NextHeight;
        private static bool s_NextFullScreen;

        static Screen()
        {
            Host.Resetting += () => s_Loaded = s_Pending = false;
            Host.EndFrame += Apply;
        }

        // As in the player, a change takes effect when the current frame ends.
        private static void Apply()
        {
            if (!s_Pending)
                return;
            s_Pending = false;
            s_Width = s_NextWidth;
            s_Height = s_NextHeight;
            s_FullScreen = s_NextFullScreen;
            Keep();
        }

        private static void Request(int w, int h, bool full)
        {
            Load();
            s_NextWidth = w;
            s_NextHeight = h;
            s_NextFullScreen = full;
            s_Pending = true;
        }

        // Read on first use after a start: the kept settings, or 1920x1080 full screen.
        private static void Load()
        {
            if (s_Loaded)
                return;
            s_Loaded = true;
            s_Width = PlayerPrefs.GetInt(WidthKey, 1920);
            s_Height = PlayerPrefs.GetInt(HeightKey, 1080);
            s_FullScreen = PlayerPrefs.GetInt(FullScreenKey, (int)FullScreenMode.FullScreenWindow) != (int)FullScreenMode.Windowed;
        }

        private static void Keep()
        {
            PlayerPrefs.SetInt(WidthKey, s_Width);
            PlayerPrefs.SetInt(HeightKey, s_Height);
            PlayerPrefs.SetInt(FullScreenKey, (int)(s_FullScreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed));
        }

        public static int width { get { Load(); return s_Width; } }
        public static int height { get { Load(); return s_Height; } }

        public static bool fullScreen
        {
            get { Load(); return s_FullScreen; }
            set { Request(s_Pending ? s_NextWidth : width, s_Pending ? s_NextHeight : height, value); }
        }

        // The modes the display offers, smallest first.
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        public static void SetResolution(int w, int h, FullScreenMode m, int preferredRefreshRate)
        {
            Request(w, h, m != FullScreenMode.Windowed);
        }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            SetResolution(w, h, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed, 60);
        }
    }

    public static class Cursor
    {
        private static bool s_Visible = true;

        static Cursor()
        {
            Host.Resetting += () => s_Visible = true;
        }

        public static bool visible
        {
            get => s_Visible;
            set => s_Visible = value;
        }
    }
}
