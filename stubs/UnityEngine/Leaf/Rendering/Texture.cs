// Stand-in for the Unity engine (not rebuilt): textures with real pixels (Texture2D, RenderTexture) and Sprite.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public class Texture : Object
    {
        protected int m_Width, m_Height;
        public Texture() { }
        public int width => m_Width;
        public int height => m_Height;
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        TextureFormat format;

        // A placeholder for missing art: 4x4 white, like the engine's default texture.
        public Texture2D() : this(4, 4) { for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipChain argument is ignored, and only one pixel level is kept. Unity builds mip
        /// levels when it is true. The format is used only to quantize stored colours.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Init(width, height); format = textureFormat; }

        void Init(int w, int h) { m_Width = Math.Max(w, 0); m_Height = Math.Max(h, 0); m_Pixels = new Color[m_Width * m_Height]; }

        static Texture2D s_White;
        static Texture2D() { Player.OnReset += () => s_White = null; }
        public static Texture2D whiteTexture => s_White ??= new Texture2D { name = "UnityWhite" };

        int Index(int x, int y) => Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1);

        public Color GetPixel(int x, int y) => m_Pixels.Length == 0 ? Color.clear : m_Pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = Store(color); }

        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors) => SetPixels(0, 0, m_Width, m_Height, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public Color32[] GetPixels32() => Array.ConvertAll(m_Pixels, c => (Color32)c);
        public void SetPixels32(Color32[] colors) => SetPixels(Array.ConvertAll(colors, c => (Color)c));

        // Formats without alpha keep alpha 1; 8-bit formats keep 8 bits per channel.
        Color Store(Color c)
        {
            Color q = (Color)(Color32)c;
            if (format == TextureFormat.RGB24) q.a = 1f;
            if (format == TextureFormat.Alpha8) q = new Color(1, 1, 1, q.a);
            return q;
        }

        /// <summary>
        /// This is empty because reads and writes both use m_Pixels directly, so changes show
        /// without it. In Unity, Apply uploads the CPU-side pixels to the GPU, and rendering uses
        /// only what was uploaded.
        /// </summary>
        public void Apply() { }

        // Copies from the active RenderTexture (the screen, which shows nothing here, reads as black).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, rt != null ? rt.GetPixel((int)source.x + i, (int)source.y + j) : Color.black);
        }

        public byte[] EncodeToPNG() => Png.Encode(m_Width, m_Height, GetPixels32());

        /// <summary>
        /// Only PNG is decoded here. JPEG data, which Unity's LoadImage also reads, returns false
        /// and leaves the texture unchanged.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (!Png.TryDecode(data, out int w, out int h, out Color32[] px)) return false;
            Init(w, h);
            format = TextureFormat.RGBA32;
            for (int i = 0; i < px.Length; i++) m_Pixels[i] = px[i];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        Color[] m_Pixels;
        public static RenderTexture active;
        static RenderTexture() { Player.OnReset += () => active = null; }
        public int depth;
        public int antiAliasing = 1;

        public RenderTexture() : this(256, 256, 24) { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        /// <summary>
        /// The format argument is ignored: every RenderTexture stores full Color pixels. The
        /// antiAliasing field also has no effect.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width; m_Height = height; this.depth = depth;
            m_Pixels = new Color[Math.Max(width, 0) * Math.Max(height, 0)];
        }

        internal Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < m_Width && y < m_Height ? m_Pixels[y * m_Width + x] : Color.clear;
        internal void Fill(Color c) { for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c; }
        /// <summary>
        /// This is empty, so the pixels survive. In Unity, Release frees the GPU memory and the
        /// contents are lost.
        /// </summary>
        public void Release() { }
    }

    public class Sprite : Object
    {
        // A placeholder for missing art: the whole of a blank texture.
        public Sprite() : this(new Texture2D(), new Rect(0, 0, 4, 4)) { }
        Sprite(Texture2D texture, Rect rect) { this.texture = texture; this.rect = rect; }
        public Texture2D texture { get; }
        public Rect rect { get; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite(texture, rect) { name = texture != null ? texture.name : "" };
    }
}
