// Stand-in for UnityEngine.Screen, Resolution and FullScreenMode (Unity engine): plain holders of the
// window settings. Host.Reset puts them back to their defaults.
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
        private static int s_Width;
        private static int s_Height;
        private static bool s_FullScreen;

        static Screen()
        {
            Defaults();
            Host.Resetting += Defaults;
        }

        private static void Defaults()
        {
            s_Width = 1920;
            s_Height = 1080;
            s_FullScreen = true;
        }

        public static int width => s_Width;
        public static int height => s_Height;

        public static bool fullScreen
        {
            get => s_FullScreen;
            set => s_FullScreen = value;
        }

        // The modes the display offers, smallest first.
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };

        public static void SetResolution(int w, int h, FullScreenMode m, int preferredRefreshRate)
        {
            s_Width = w;
            s_Height = h;
            s_FullScreen = m != FullScreenMode.Windowed;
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
