// Stand-in for the Unity engine's colours (Color with float channels, Color32 with byte channels)
// and their conversions.
namespace UnityEngine
{
    using System;
    using System.Globalization;

    /// <summary>
    /// An RGBA colour, channels from 0 to 1.
    /// </summary>
    public struct Color
    {
        public float r;

        public float g;

        public float b;

        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b)
            : this(r, g, b, 1f)
        {
        }

        public static Color white
        {
            get
            {
                return new Color(1f, 1f, 1f, 1f);
            }
        }

        public static Color black
        {
            get
            {
                return new Color(0f, 0f, 0f, 1f);
            }
        }

        public static Color red
        {
            get
            {
                return new Color(1f, 0f, 0f, 1f);
            }
        }

        public static Color green
        {
            get
            {
                return new Color(0f, 1f, 0f, 1f);
            }
        }

        public static Color blue
        {
            get
            {
                return new Color(0f, 0f, 1f, 1f);
            }
        }

        public static Color yellow
        {
            get
            {
                return new Color(1f, 0.921568632f, 0.0156862754f, 1f);
            }
        }

        public static Color grey
        {
            get
            {
                return new Color(0.5f, 0.5f, 0.5f, 1f);
            }
        }

        public static Color gray
        {
            get
            {
                return Color.grey;
            }
        }

        public static Color clear
        {
            get
            {
                return new Color(0f, 0f, 0f, 0f);
            }
        }

        public static bool operator ==(Color left, Color right)
        {
            return (Vector4)left == (Vector4)right;
        }

        public static bool operator !=(Color left, Color right)
        {
            return !(left == right);
        }

        public static implicit operator Vector4(Color value)
        {
            return new Vector4(value.r, value.g, value.b, value.a);
        }

        public static implicit operator Color(Vector4 value)
        {
            return new Color(value.x, value.y, value.z, value.w);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", this.r, this.g, this.b, this.a);
        }
    }

    /// <summary>
    /// An RGBA colour, channels from 0 to 255.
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

        public static implicit operator Color32(Color value)
        {
            return new Color32(Color32.ToByte(value.r), Color32.ToByte(value.g), Color32.ToByte(value.b), Color32.ToByte(value.a));
        }

        public static implicit operator Color(Color32 value)
        {
            return new Color(value.r / 255f, value.g / 255f, value.b / 255f, value.a / 255f);
        }

        private static byte ToByte(float channel)
        {
            return (byte)Math.Round(Math.Min(Math.Max(channel, 0f), 1f) * 255f);
        }
    }
}
