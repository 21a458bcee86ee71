// Stand-in for Unity's engine (UnityEngine): animation, audio, particles, camera, canvas, textures and PNG files (state only, nothing is drawn or heard)
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Buffers.Binary;

namespace UnityEngine
{
    public sealed partial class HideInInspector : Attribute { }

    // GameControl.cs only does `using static UnityEngine.GraphicsBuffer;`, so it stays empty
    public sealed partial class GraphicsBuffer { }

    public sealed partial class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play always returns true, and isPlaying then stays true because nothing advances.
        /// Unity's Play returns false when there is no animation to play, and clears isPlaying when
        /// the animation ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public AnimatorUpdateMode updateMode { get; set; }
        /// <summary>
        /// Any name is stored, and an unknown name reads as false with no warning, unlike Unity,
        /// which warns when the parameter does not exist.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public sealed partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only Stop clears isPlaying here, whereas in Unity it also goes false once a non-looping
        /// clip finishes.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true; // playOnAwake
        List<Sprite> sheetSprites = new List<Sprite>();
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);

        public partial struct TextureSheetAnimationModule
        {
            readonly ParticleSystem ps;
            internal TextureSheetAnimationModule(ParticleSystem ps) { this.ps = ps; }
            public void SetSprite(int index, Sprite sprite)
            {
                while (ps.sheetSprites.Count <= index) ps.sheetSprites.Add(null);
                ps.sheetSprites[index] = sprite;
            }
        }
    }

    public sealed partial class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                // A disabled Camera component still matches here, while Unity's Camera.main
                // returns only an enabled camera tagged MainCamera.
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        // 正交相机：半个屏幕高是 orthographicSize 个世界单位，相机位置在屏幕中心
        public float orthographicSize = 5f;

        /// <summary>
        /// The returned z is always 0 and the camera's rotation is ignored, unlike Unity, where z
        /// is the distance from the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float k = Screen.height / (2f * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * k + Screen.width / 2f, (position.y - c.y) * k + Screen.height / 2f, 0f);
        }

        /// <summary>
        /// The input z is ignored and the result always lies on z = 0, whereas Unity uses the input
        /// z as the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) * k + c.x, (position.y - Screen.height / 2f) * k + c.y, 0f);
        }
        public void Render() { }
    }

    public sealed partial class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public sealed partial class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        byte[] pixels; // RGBA, 自下而上一行一行

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Reinitialize(width, height);
        }

        internal void Reinitialize(int w, int h)
        {
            width = w; height = h;
            pixels = new byte[w * h * 4];
        }

        // 相机什么也不画, 所以像素保持空白
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        internal byte[] EncodePng()
        {
            int ch = format == TextureFormat.RGB24 ? 3 : 4;
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * ch];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                        Array.Copy(pixels, (y * width + x) * 4, row, 1 + x * ch, ch);
                    z.Write(row, 0, row.Length);
                }
            }
            byte[] ihdr = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(ihdr, width);
            BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), height);
            ihdr[8] = 8; ihdr[9] = (byte)(ch == 3 ? 2 : 6);
            MemoryStream o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(o, "IHDR", ihdr);
            Chunk(o, "IDAT", idat.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        static uint[] crcTable;

        static void Chunk(Stream o, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Array.Copy(data, 0, b, 8, data.Length);
            if (crcTable == null)
            {
                uint[] t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8 + data.Length; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(8 + data.Length), crc ^ 0xFFFFFFFFu);
            o.Write(b, 0, b.Length);
        }
    }

    public static partial class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.EncodePng();

        // 只读 PNG 头里的宽高, 像素保持空白
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71
                || data[12] != (byte)'I' || data[13] != (byte)'H' || data[14] != (byte)'D' || data[15] != (byte)'R')
                return false;
            tex.Reinitialize(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)));
            return true;
        }
    }

    public partial class Sprite
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null || rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a "
                    + (texture == null ? "null" : texture.width + "x" + texture.height) + " texture.");
                return null;
            }
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            return s;
        }
    }
}
