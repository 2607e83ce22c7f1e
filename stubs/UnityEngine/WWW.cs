// Stand-in for the Unity engine (UnityEngine): a download; only file:// addresses are read (there is no network).
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly string url;

        public WWW(string url)
        {
            this.url = url;
        }

        public void Dispose() { }

        // The image at the address, or null when it can't be read as one.
        public Texture2D texture
        {
            get
            {
                // Other schemes give null here; Unity downloads them.
                if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return null;
                string path = new Uri(url).LocalPath;
                if (!File.Exists(path)) return null;
                Texture2D texture = new Texture2D(2, 2);
                return texture.LoadImage(File.ReadAllBytes(path)) ? texture : null;
            }
        }
    }
}
