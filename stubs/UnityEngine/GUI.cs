// Stand-in for the Unity engine's immediate-mode GUI and its value types: styles keep their
// settings; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// A screen rectangle.
    /// </summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }

        public float y { get; set; }

        public float width { get; set; }

        public float height { get; set; }
    }

    /// <summary>
    /// Offsets of a style's content.
    /// </summary>
    public class RectOffset
    {
        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }

        public int right { get; set; }

        public int top { get; set; }

        public int bottom { get; set; }
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic,
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    /// <summary>
    /// Base of images.
    /// </summary>
    public class Texture : Object
    {
    }

    /// <summary>
    /// A 2D image; the stand-in holds no pixels.
    /// </summary>
    public class Texture2D : Texture
    {
        private static Texture2D white;

        public static Texture2D whiteTexture
        {
            get
            {
                return Texture2D.white ?? (Texture2D.white = new Texture2D { name = "white" });
            }
        }
    }

    /// <summary>
    /// What a style shows in one of its states.
    /// </summary>
    public class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    /// <summary>
    /// How a GUI element looks.
    /// </summary>
    public class GUIStyle
    {
        public GUIStyle()
        {
            this.normal = new GUIStyleState();
            this.padding = new RectOffset(0, 0, 0, 0);
        }

        public GUIStyle(GUIStyle other)
        {
            this.normal = new GUIStyleState { background = other.normal.background };
            this.fontSize = other.fontSize;
            this.fontStyle = other.fontStyle;
            this.alignment = other.alignment;
            this.padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }

        public GUIStyleState normal { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }

        public TextAnchor alignment { get; set; }

        public RectOffset padding { get; set; }
    }

    /// <summary>
    /// The GUI's default styles.
    /// </summary>
    public class GUISkin : Object
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    /// <summary>
    /// The immediate-mode GUI: its state is kept, nothing is drawn.
    /// </summary>
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();

        public static Color backgroundColor { get; set; } = Color.white;

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    /// <summary>
    /// The immediate-mode GUI with automatic layout: nothing is drawn, and no button is ever
    /// clicked (there is no pointer).
    /// </summary>
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void Box(string text)
        {
        }

        public static bool Button(string text)
        {
            return false;
        }
    }
}
