// Stand-in for the Unity engine (UnityEngine): Resources.Load: a text asset from the Resources folder, else a prefab the host registered.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                // Only these three extensions are read as text here; Unity also loads files such
                // as .xml, .csv and .html as TextAsset.
                foreach (string extension in textExtensions)
                {
                    string file = FindFile(path + extension);
                    if (file != null) return new TextAsset(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(file));
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return EngineHost.Prefab(path);
            // Every other requested type gives null here, while Unity loads textures, audio and
            // other assets kept under Resources.
            return null;
        }

        // The file at that path under the Resources folder, names compared without case (as the engine does).
        static string FindFile(string relative)
        {
            string folder = EngineHost.ResourcesFolder;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(folder)) return null;
                bool last = i == parts.Length - 1;
                string[] entries = last ? Directory.GetFiles(folder) : Directory.GetDirectories(folder);
                string exact = Path.Combine(folder, parts[i]);
                folder = entries.Contains(exact) ? exact
                    : entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (folder == null) return null;
            }
            return folder;
        }
    }
}
