// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Texture, Texture2D,
// TextureFormat and FilterMode. Plain data: a size and, once written, a pixel array (white where never written).
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] m_tPixels;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // Out-of-range coordinates repeat, as the default wrap mode does.
        int Index(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }
        public Color GetPixel(int x, int y) { return m_tPixels == null ? Color.white : m_tPixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color c)
        {
            if (m_tPixels == null) { m_tPixels = new Color[width * height]; for (int i = 0; i < m_tPixels.Length; i++) m_tPixels[i] = Color.white; }
            m_tPixels[Index(x, y)] = c;
        }
        public void Apply() { }

        // Takes the size from a PNG header; the pixels are left white.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            m_tPixels = null;
            return true;
        }
    }
}
