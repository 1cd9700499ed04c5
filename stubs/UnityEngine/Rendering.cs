// Stand-in for UnityEngine rendering: Camera, renderers, Material, Sprite, textures (real PNG encoding) and Gizmos. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The default here is 640, whereas a new Unity camera has an orthographic size of 5.
        /// </summary>
        [SerializeField] private float m_OrthographicSize = 640f;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        // Normalized viewport rectangle.
        public Rect rect { get => m_Rect; set => m_Rect = value; }

        public Rect pixelRect => new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height);

        // First enabled camera tagged "MainCamera", else the first camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Component c in Runtime.components)
                {
                    if (c is Camera cam && !cam.destroyed)
                    {
                        if (cam.isActiveAndEnabled && cam.CompareTag("MainCamera"))
                        {
                            return cam;
                        }
                        first = first ?? cam;
                    }
                }
                // If no enabled camera is tagged MainCamera, this falls back to the first camera
                // found, even an untagged or disabled one; Unity returns null in that case.
                return first;
            }
        }

        // Orthographic: pixels around the centre of the camera's pixel rect, orthographicSize world units
        // for half its height, plus the camera position; z is the camera z plus the input z (the distance).
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The projection here is always orthographic and the camera's rotation is ignored;
            // Unity uses a perspective projection for non-orthographic cameras and applies the
            // camera's rotation.
            Rect pr = pixelRect;
            float unitsPerPixel = pr.height > 0f ? 2f * m_OrthographicSize / pr.height : 0f;
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - pr.center.x) * unitsPerPixel, cam.y + (position.y - pr.center.y) * unitsPerPixel, cam.z + position.z);
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material()
        {
            name = "Default-Material";
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        // Texture scale and offset are not kept: nothing reads them back.
        public void SetTextureScale(string name, Vector2 value)
        {
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color v) ? v : Color.white;
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;
        private bool instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        // Like Unity, the first use makes this renderer's own copy of its material.
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    m_Material = m_Material is null ? new Material() : new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    instanced = true;
                }
                return m_Material;
            }
        }

        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    // Positions and colours are not kept: nothing reads them back.
    public class LineRenderer : Renderer
    {
        public void SetPositions(Vector3[] positions)
        {
        }

        [Obsolete("Use startColor and endColor instead.")]
        public void SetColors(Color start, Color end)
        {
        }
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture2D : Texture
    {
        private int width_;
        private int height_;
        private Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Allocate(width, height);
        }

        public TextureFormat format { get; private set; }

        private void Allocate(int w, int h)
        {
            width_ = Math.Max(0, w);
            height_ = Math.Max(0, h);
            pixels = new Color32[width_ * height_];
        }

        public void SetPixel(int x, int y, Color color)
        {
            // Coordinates outside the texture are dropped here, whereas Unity clamps or repeats
            // them depending on the texture's wrap mode.
            if (x >= 0 && y >= 0 && x < width_ && y < height_)
            {
                pixels[y * width_ + x] = color;
            }
        }

        // The screen is blank here: the area read becomes opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, Color.black);
                }
            }
        }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        // A real PNG: RGB for RGB24, RGBA otherwise; row 0 of the texture is the bottom row.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width_ * channels];
                for (int y = height_ - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width_; x++)
                    {
                        Color32 p = pixels[y * width_ + x];
                        int o = 1 + x * channels;
                        row[o] = p.r;
                        row[o + 1] = p.g;
                        row[o + 2] = p.b;
                        if (alpha)
                        {
                            row[o + 3] = p.a;
                        }
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width_);
            WriteBigEndian(header, 4, (uint)height_);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Reads the size from the PNG header; the pixels are not decoded (they come out blank).
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24)
            {
                return false;
            }
            // Only the PNG signature is accepted here, so other data returns false; Unity's
            // LoadImage also reads JPG data.
            for (int i = 0; i < 8; i++)
            {
                if (data[i] != signature[i])
                {
                    return false;
                }
            }
            int w = (int)ReadBigEndian(data, 16);
            int h = (int)ReadBigEndian(data, 20);
            format = data.Length > 25 && (data[25] == 6 || data[25] == 4) ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            Allocate(w, h);
            return true;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteBigEndian(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                body[i] = (byte)type[i];
            }
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(body));
            s.Write(crc, 0, 4);
        }

        private static uint[] crcTable;

        private static uint Crc32(byte[] bytes)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes)
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint ReadBigEndian(byte[] buffer, int offset) =>
            ((uint)buffer[offset] << 24) | ((uint)buffer[offset + 1] << 16) | ((uint)buffer[offset + 2] << 8) | buffer[offset + 3];
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect, pivot and pixelsPerUnit arguments are ignored, and the sprite keeps no link to
        /// the texture, unlike Unity, where the sprite refers to its texture, rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { name = texture is object ? texture.name : "" };
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
