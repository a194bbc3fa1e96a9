// Part of the stand-in for the Unity engine: an RGBA color with byte channels.
namespace UnityEngine
{
    /// <summary>
    /// An RGBA color with byte channels; converting a Color clamps each channel to 0–1, then rounds
    /// it times 255.
    /// </summary>
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        private static byte ToByte(float f)
        {
            f = f < 0f ? 0f : (f > 1f ? 1f : f);
            return (byte)System.Math.Round(f * 255f);
        }

        public override string ToString()
        {
            return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }
}
