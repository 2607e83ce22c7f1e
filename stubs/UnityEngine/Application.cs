// Stand-in for the Unity engine (UnityEngine): the application (scene loading, folders, platform, quit).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }

        // Loads at the end of the frame (or, asked while a scene wakes, once it has woken).
        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(name, false, null);
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(EngineHost.SceneName(index));
        }

        // Loads the scene's objects beside the ones there.
        public static void LoadLevelAdditive(string name)
        {
            EngineHost.RequestLoad(name, true, null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            EngineHost.RequestLoad(name, false, operation);
            return operation;
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsFolder; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }
}
