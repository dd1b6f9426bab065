// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI, which records what it draws.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        internal bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
        public static Color black { get { return new Color(0, 0, 0); } }
    }

    public class Texture : Object { }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
        /// <summary>
        /// No pixels are stored: SetPixel and Apply do nothing, unlike Unity's Texture2D.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }
    public sealed class Font : Object { }
    public sealed class GUISkin : Object { }

    public enum TextAnchor { MiddleLeft, MiddleCenter }
    public enum ScaleMode { StretchToFill }

    public sealed class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public sealed class GUIStyle
    {
        internal string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;
        public Font font;
        /// <summary>
        /// Unity looks the name up among the current skin's styles; here it gives a blank style
        /// that only carries the name.
        /// </summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public static class GUI
    {
        public static int depth;
        public static Color color;
        public static GUISkin skin;

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Host.Draw("button", position, text, style.normal.background);
            return Host.TapIn(position);
        }
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Host.Draw("label", position, text, null);
        }
        public static void DrawTexture(Rect position, Texture image)
        {
            Host.Draw("texture", position, null, image);
        }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
            // The scale mode and alpha blending are ignored, where Unity honours both.
            DrawTexture(position, image);
        }
        /// <summary>A tap in the bar moves the value to that point; the value stays between top and bottom less size.</summary>
        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue, GUIStyle style)
        {
            if (Host.TapIn(position))
                value = topValue + (bottomValue - topValue) * (Host.tap.y - position.y) / position.height;
            value = System.Math.Max(System.Math.Min(topValue, bottomValue), System.Math.Min(value, System.Math.Max(topValue, bottomValue) - size));
            Host.Draw("scrollbar", position, value.ToString("0.##"), null);
            return value;
        }
    }
}
