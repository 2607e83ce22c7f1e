// Stand-in for the Unity engine (UnityEngine): textures; LoadImage reads a PNG or JPEG file's size (no pixels are kept).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // False when the bytes are not a PNG or JPEG image.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !(PngSize(data, out w, out h) || JpegSize(data, out w, out h))) return false;
            width = w;
            height = h;
            return true;
        }

        static bool PngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return false;
            w = BigEndian(d, 16, 4);
            h = BigEndian(d, 20, 4);
            return true;
        }

        // Walks the segments to the first start-of-frame marker, which holds the size.
        static bool JpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length && d[i] == 0xFF)
            {
                byte marker = d[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = BigEndian(d, i + 5, 2);
                    w = BigEndian(d, i + 7, 2);
                    return true;
                }
                i += 2 + BigEndian(d, i + 2, 2);
            }
            return false;
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int k = 0; k < count; k++) v = (v << 8) | d[at + k];
            return v;
        }
    }
}
