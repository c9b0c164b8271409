// Engine stand-in: legacy GUITexture, GUIText, GUIStyle and immediate GUI, recorded instead of drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        // On-screen rectangle (pixels, origin bottom-left): a box of localScale times the screen size
        // centred at position times the screen size, plus pixelInset.
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            float w = Screen.width, h = Screen.height;
            return new Rect(p.x * w - s.x * w / 2f + pixelInset.x, p.y * h - s.y * h / 2f + pixelInset.y,
                s.x * w + pixelInset.width, s.y * h + pixelInset.height);
        }

        public bool HitTest(Vector3 screenPosition) =>
            enabled && gameObject.activeInHierarchy && GetScreenRect().Contains(screenPosition);
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Vector2 pixelOffset;
        public int fontSize;
    }

    public class GUIStyle { }

    // Calls made from OnGUI are recorded in Drawn (GUI coordinates: pixels, origin top-left), offset
    // and clipped by the open groups; cleared before each frame's OnGUI.
    public static class GUI
    {
        public struct DrawCall
        {
            public Rect rect;        // on screen, clipped
            public Texture texture;  // DrawTexture
            public string text;      // Label
            public override string ToString() => (text != null ? "Label \"" + text + "\" " : "Texture " + texture?.name + " ") + rect;
        }

        public static readonly List<DrawCall> Drawn = new List<DrawCall>();
        static readonly List<(float x, float y, Rect clip)> groups = new List<(float, float, Rect)>();

        internal static void Clear() { Drawn.Clear(); groups.Clear(); }

        static Rect Place(Rect r, out float x, out float y)
        {
            float ox = 0, oy = 0;
            Rect clip = new Rect(float.MinValue / 4, float.MinValue / 4, float.MaxValue / 2, float.MaxValue / 2);
            if (groups.Count > 0) { var g = groups[groups.Count - 1]; ox = g.x; oy = g.y; clip = g.clip; }
            x = r.x + ox; y = r.y + oy;
            float x0 = Math.Max(x, clip.x), y0 = Math.Max(y, clip.y);
            float x1 = Math.Min(x + r.width, clip.x + clip.width), y1 = Math.Min(y + r.height, clip.y + clip.height);
            return new Rect(x0, y0, Math.Max(0, x1 - x0), Math.Max(0, y1 - y0));
        }

        static void Record(Rect r, Texture texture, string text)
        {
            Rect c = Place(r, out _, out _);
            if (c.width > 0 && c.height > 0) Drawn.Add(new DrawCall { rect = c, texture = texture, text = text });
        }

        public static void BeginGroup(Rect position)
        {
            Rect c = Place(position, out float x, out float y);
            groups.Add((x, y, c));
        }

        public static void EndGroup() { if (groups.Count > 0) groups.RemoveAt(groups.Count - 1); }
        public static void DrawTexture(Rect position, Texture image) => Record(position, image, null);
        public static void Label(Rect position, string text, GUIStyle style) => Record(position, null, text ?? "");
    }
}
