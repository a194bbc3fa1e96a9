// Part of the stand-in for the Unity engine: a 2D texture whose pixels are kept in memory. Nothing is drawn: ReadPixels
// reads a screen that holds only the main camera's background colour. The pixel array is copied before the first
// change made through a shallow copy (Object.Instantiate), so a copy never changes its original.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private TextureFormat m_eFormat;
        private bool m_bMipmap;
        private Color[] m_arrPixels;
        private int m_iPixelsOwnerId;
        private int m_iUpdateCount;

        // A blank placeholder, as the asset loader makes for missing art.
        internal Texture2D()
            : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_iWidth = Math.Max(width, 0);
            m_iHeight = Math.Max(height, 0);
            m_eFormat = format;
            m_bMipmap = mipmap;
            m_arrPixels = new Color[m_iWidth * m_iHeight];
            m_iPixelsOwnerId = GetInstanceID();
        }

        public override int width
        {
            get { return m_iWidth; }
            set { throw new InvalidOperationException("Texture2D width is read-only; use Resize."); }
        }

        public override int height
        {
            get { return m_iHeight; }
            set { throw new InvalidOperationException("Texture2D height is read-only; use Resize."); }
        }

        public TextureFormat format { get { return m_eFormat; } }

        public int mipmapCount { get { return m_bMipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(Math.Max(m_iWidth, m_iHeight), 1), 2)) : 1; } }

        // How many times Apply has been called.
        public int updateCount { get { return m_iUpdateCount; } }

        public Color GetPixel(int x, int y)
        {
            if (m_iWidth == 0 || m_iHeight == 0)
            {
                return Color.clear;
            }
            // Out of range coordinates are clamped, as for a texture in clamp mode.
            x = Math.Min(Math.Max(x, 0), m_iWidth - 1);
            y = Math.Min(Math.Max(y, 0), m_iHeight - 1);
            return m_arrPixels[y * m_iWidth + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_iWidth || y >= m_iHeight)
            {
                return;
            }
            OwnPixels();
            m_arrPixels[y * m_iWidth + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_arrPixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_arrPixels.Length)
            {
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available.");
            }
            m_arrPixels = (Color[])colors.Clone();
            m_iPixelsOwnerId = GetInstanceID();
        }

        public Color32[] GetPixels32()
        {
            Color32[] arrResult = new Color32[m_arrPixels.Length];
            for (int i = 0; i < arrResult.Length; ++i)
            {
                arrResult[i] = m_arrPixels[i];
            }
            return arrResult;
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != m_arrPixels.Length)
            {
                throw new ArgumentException("Texture2D.SetPixels32: size of data to be filled was larger than the size of data available.");
            }
            Color[] arrPixels = new Color[colors.Length];
            for (int i = 0; i < colors.Length; ++i)
            {
                arrPixels[i] = colors[i];
            }
            m_arrPixels = arrPixels;
            m_iPixelsOwnerId = GetInstanceID();
        }

        public bool Resize(int width, int height)
        {
            m_iWidth = Math.Max(width, 0);
            m_iHeight = Math.Max(height, 0);
            m_arrPixels = new Color[m_iWidth * m_iHeight];
            m_iPixelsOwnerId = GetInstanceID();
            return true;
        }

        // Uploads the pixels to the graphics card in Unity; here it only counts the update.
        public void Apply()
        {
            ++m_iUpdateCount;
        }

        public void Apply(bool updateMipmaps)
        {
            Apply();
        }

        // Copies a rectangle of the screen (origin bottom left) to (destX, destY). The screen holds only the colour
        // the main camera clears to, opaque, or black when there is no camera.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Camera camera = Camera.main;
            Color colScreen = camera != null ? camera.backgroundColor : Color.black;
            colScreen.a = 1f;
            int iXMin = (int)source.xMin;
            int iYMin = (int)source.yMin;
            int iWidth = (int)source.width;
            int iHeight = (int)source.height;
            OwnPixels();
            for (int y = 0; y < iHeight; ++y)
            {
                for (int x = 0; x < iWidth; ++x)
                {
                    bool bOnScreen = iXMin + x >= 0 && iXMin + x < Screen.width && iYMin + y >= 0 && iYMin + y < Screen.height;
                    int iDestX = destX + x;
                    int iDestY = destY + y;
                    if (bOnScreen && iDestX >= 0 && iDestX < m_iWidth && iDestY >= 0 && iDestY < m_iHeight)
                    {
                        m_arrPixels[iDestY * m_iWidth + iDestX] = colScreen;
                    }
                }
            }
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            ReadPixels(source, destX, destY);
        }

        // A PNG file of the pixels: RGB for formats without alpha, RGBA otherwise.
        public byte[] EncodeToPNG()
        {
            bool bAlpha = m_eFormat != TextureFormat.RGB24;
            return PngEncoder.Encode(m_iWidth, m_iHeight, bAlpha, GetPixels32());
        }

        private void OwnPixels()
        {
            if (m_iPixelsOwnerId != GetInstanceID())
            {
                m_arrPixels = (Color[])m_arrPixels.Clone();
                m_iPixelsOwnerId = GetInstanceID();
            }
        }
    }
}
