// Stand-in for the Unity engine (no renderer, physics or sound device), written for this project:
// Resources and the assets (TextAsset, Sprite, Texture2D, Material, AudioClip); art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, Sprite> s_Sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// Unlike Unity, which returns null when nothing is at the path, any path without a
        /// registered prefab still yields an object here. A path under Audios/ gives a silent
        /// AudioClip, and any other gives a new, detached, empty GameObject named after the last
        /// path segment.
        /// </summary>
        public static Object Load(string path)
        {
            GameObject prefab = Engine.Prefab(path);
            if ((object)prefab != null)
            {
                return prefab;
            }
            if (path.StartsWith("Audios/"))
            {
                return new AudioClip(LastSegment(path));
            }
            return Engine.CreateDetached(LastSegment(path));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == null || systemTypeInstance == typeof(Object))
            {
                return Load(path);
            }
            string name = LastSegment(path);
            if (systemTypeInstance == typeof(TextAsset))
            {
                // Only a .txt file under a Resources folder beside the running program is read,
                // and a missing one gives null. Unity also loads other text extensions such as
                // .json or .bytes.
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (!File.Exists(file))
                {
                    return null;
                }
                return new TextAsset(name, File.ReadAllText(file));
            }
            if (systemTypeInstance == typeof(Sprite))
            {
                Sprite sprite;
                // Every sprite path yields a blank 64×64 sprite, made once per path and cached
                // until Reset. Unity gives null for a missing sprite.
                if (!s_Sprites.TryGetValue(path, out sprite))
                {
                    Texture2D tex = new Texture2D(64, 64, TextureFormat.RGB24, false);
                    tex.name = name;
                    sprite = Sprite.Create(tex, new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
                    sprite.name = name;
                    s_Sprites[path] = sprite;
                }
                return sprite;
            }
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
            {
                Texture2D tex = new Texture2D(64, 64, TextureFormat.RGB24, false);
                tex.name = name;
                return tex;
            }
            if (systemTypeInstance == typeof(AudioClip))
            {
                return new AudioClip(name);
            }
            GameObject prefab = Engine.Prefab(path);
            if ((object)prefab == null)
            {
                prefab = Engine.CreateDetached(name);
            }
            if (systemTypeInstance == typeof(GameObject))
            {
                return prefab;
            }
            if (systemTypeInstance == typeof(Transform) || systemTypeInstance == typeof(RectTransform))
            {
                return prefab.transform;
            }
            return null;
        }

        static string LastSegment(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        internal static void Reset()
        {
            s_Sprites.Clear();
        }
    }

    public class TextAsset : Object
    {
        string m_Text;

        internal TextAsset(string name, string text)
        {
            this.name = name;
            m_Text = text;
        }

        public string text
        {
            get { return m_Text; }
        }
    }

    public class Texture : Object
    {
        internal Texture()
        {
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture2D : Texture
    {
        internal int m_Width;
        internal int m_Height;
        internal byte[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new byte[width * height * 3];
        }

        // No renderer: the screen reads as blank (black) pixels.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = destY; y < destY + h && y < m_Height; y++)
            {
                for (int x = destX; x < destX + w && x < m_Width; x++)
                {
                    int i = (y * m_Width + x) * 3;
                    m_Pixels[i] = 0;
                    m_Pixels[i + 1] = 0;
                    m_Pixels[i + 2] = 0;
                }
            }
        }

        /// <summary>
        /// There is no GPU copy, so Apply does nothing. In Unity it uploads the pixel changes.
        /// </summary>
        public void Apply()
        {
        }

        // A real PNG (8-bit RGB) of the pixels; Unity's rows run bottom-up, PNG's top-down.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = m_Height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(m_Pixels, y * m_Width * 3, m_Width * 3);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            PutInt(header, 0, m_Width);
            PutInt(header, 4, m_Height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] buf = new byte[data.Length + 12];
            PutInt(buf, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                buf[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, buf, 8, data.Length);
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            PutInt(buf, 8 + data.Length, (int)~crc);
            s.Write(buf, 0, buf.Length);
        }
    }

    public class Sprite : Object
    {
        Rect m_Rect;
        Texture2D m_Texture;

        internal Sprite()
        {
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is dropped and cannot be read back. Unity keeps it on the sprite.
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            return sprite;
        }
    }

    public class Material : Object
    {
        internal Material()
        {
        }

        // No renderer reads a material's values.
        public void SetTexture(string name, Texture value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }
    }

    public class AudioClip : Object
    {
        // one second of silence
        internal float m_Length = 1f;

        internal AudioClip(string name)
        {
            this.name = name;
        }

        public bool UnloadAudioData()
        {
            return true;
        }
    }
}
