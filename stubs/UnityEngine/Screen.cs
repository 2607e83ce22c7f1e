// Stand-in for the Unity engine (UnityEngine): the window (size, full screen) and the display's resolutions.
namespace UnityEngine
{
    public static class Screen
    {
        static readonly Resolution[] displayModes =
        {
            new Resolution(1024, 768), new Resolution(1280, 720), new Resolution(1366, 768),
            new Resolution(1600, 900), new Resolution(1920, 1080)
        };

        static Screen()
        {
            EngineHost.Reset += Clear;
            Clear();
        }

        static void Clear()
        {
            width = 1280;
            height = 720;
            fullScreen = false;
        }

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        // The display's modes, smallest first.
        public static Resolution[] resolutions { get { return (Resolution[])displayModes.Clone(); } }

        // The display's (desktop) mode.
        public static Resolution currentResolution { get { return displayModes[displayModes.Length - 1]; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
