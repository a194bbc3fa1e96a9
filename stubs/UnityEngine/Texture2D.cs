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

        public Color32[] GetPixels32()
        {
            Color32[] arrResult = new Color32[m_arrPixels.Length];
            for (int i = 0; i < arrResult.Length; ++i)
            {
                arrResult[i] = m_arrPixels[i];
            }
            return arrResult;
        }

        // Uploads the pixels to the graphics card in Unity; here it only counts the update.
        public void Apply()
        {
            ++m_iUpdateCount;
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
