// A stand-in for the Unity engine: the immediate-mode GUI. Each OnGUI pass records what it draws for the host;
// a button returns true once when the host clicks its label, and a slider, grid or text field returns what the host sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // One control that an OnGUI pass drew: its kind (label, box, button, textfield, slider, grid, toggle, texture), text and value.
    public sealed class GuiItem
    {
        public string kind, text;
        public float value;
        public Rect rect;
        public override string ToString() => $"{kind}: {text}";
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public Font font;
        public bool wordWrap, richText = true, stretchWidth = true, stretchHeight;
        public float fixedWidth, fixedHeight;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState(),
            onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
        public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset(), overflow = new RectOffset();
        public GUIStyle() { }
        /// <summary>
        /// Unlike Unity's copy constructor, this one leaves stretchWidth, stretchHeight, border and
        /// overflow at their defaults rather than copying them from the other style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            name = other.name; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; font = other.font;
            wordWrap = other.wordWrap; richText = other.richText; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
            onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
        }
        static GUIStyleState Copy(GUIStyleState s) => new GUIStyleState { textColor = s.textColor, background = s.background };
        /// <summary>
        /// Unity looks the name up as a style in the current skin; this stub makes a new blank
        /// style that only carries the name.
        /// </summary>
        public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle { name = "label", normal = { textColor = Color.white }, wordWrap = true },
            button = new GUIStyle { name = "button", normal = { textColor = Color.white }, alignment = TextAnchor.MiddleCenter },
            box = new GUIStyle { name = "box", normal = { textColor = Color.white }, alignment = TextAnchor.UpperCenter },
            textField = new GUIStyle { name = "textfield", normal = { textColor = Color.white } },
            textArea = new GUIStyle { name = "textarea", normal = { textColor = Color.white } },
            toggle = new GUIStyle { name = "toggle", normal = { textColor = Color.white } },
            window = new GUIStyle { name = "window", normal = { textColor = Color.white } },
            horizontalSlider = new GUIStyle { name = "horizontalslider" },
            horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" },
            verticalScrollbar = new GUIStyle { name = "verticalscrollbar" },
            scrollView = new GUIStyle { name = "scrollview" };
    }


    public static class GUI
    {
        internal static List<GuiItem> drawn = new List<GuiItem>(), lastPass = new List<GuiItem>();
        internal static readonly List<(string label, int n)> clicks = new List<(string, int)>();
        internal static readonly Dictionary<(string kind, int n), object> values = new Dictionary<(string, int), object>();
        internal static readonly List<(string label, int n)> clicked = new List<(string, int)>();
        static readonly Dictionary<string, int> seenLabels = new Dictionary<string, int>();
        static readonly Dictionary<string, int> seenKinds = new Dictionary<string, int>();
        static GUISkin defaultSkin;

        public static GUISkin skin { get; set; }
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static bool changed, enabled = true;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        internal static void Reset()
        {
            drawn = new List<GuiItem>(); lastPass = new List<GuiItem>();
            clicks.Clear(); values.Clear(); clicked.Clear();
            defaultSkin = new GUISkin(); skin = defaultSkin;
        }

        // One GUI pass a frame: every live script's OnGUI, with the state the engine gives each call.
        internal static void Pass()
        {
            drawn = new List<GuiItem>();
            seenLabels.Clear(); seenKinds.Clear(); clicked.Clear();
            Event.current = Input.frameEvent;
            Engine.OnGUIAll();
            Event.current = null;
            lastPass = drawn;
            clicks.Clear(); values.Clear();
        }
        internal static void BeginCall()
        {
            changed = false; enabled = true; depth = 0;
            color = backgroundColor = contentColor = Color.white;
            matrix = Matrix4x4.identity;
            GUILayout.Reset();
            skin ??= defaultSkin ??= new GUISkin();
        }

        internal static void Record(string kind, string text, Rect rect, float value = 0) =>
            drawn.Add(new GuiItem { kind = kind, text = text ?? "", rect = rect, value = value });

        // Whether the host clicked the button with this label (the n-th of that label in the pass).
        internal static bool Clicked(string label)
        {
            label ??= "";
            int n = seenLabels.TryGetValue(label, out int c) ? c : 0;
            seenLabels[label] = n + 1;
            if (!enabled || !clicks.Contains((label, n))) return false;
            clicks.Remove((label, n));
            clicked.Add((label, n));
            changed = true;
            return true;
        }

        // The value the host set for the n-th control of this kind in the pass, if any.
        internal static T Value<T>(string kind, T current)
        {
            int n = seenKinds.TryGetValue(kind, out int c) ? c : 0;
            seenKinds[kind] = n + 1;
            if (!enabled || !values.TryGetValue((kind, n), out object v)) return current;
            values.Remove((kind, n));
            T t = (T)Convert.ChangeType(v, typeof(T));
            if (!Equals(t, current)) changed = true;
            return t;
        }

        public static void Label(Rect r, string text) => Record("label", text, r);
        /// <summary>
        /// The style is ignored here, while in Unity it sets how the label looks.
        /// </summary>
        public static void Label(Rect r, string text, GUIStyle style) => Record("label", text, r);
        public static void Box(Rect r, string text) => Record("box", text, r);
        /// <summary>
        /// Unity returns true when the mouse is released over the button; this stub ignores the
        /// mouse and returns true only for a click the host queued for this label.
        /// </summary>
        public static bool Button(Rect r, string text) { Record("button", text, r); return Clicked(text); }
        public static bool Button(Rect r, string text, GUIStyle style) { Record("button", text, r); return Clicked(text); }
        public static string TextField(Rect r, string text, int maxLength, GUIStyle style) => TextField(r, text, maxLength);
        public static string TextField(Rect r, string text, int maxLength)
        {
            string v = Value("textfield", text ?? "");
            if (maxLength >= 0 && v.Length > maxLength) v = v.Substring(0, maxLength);
            Record("textfield", v, r);
            return v;
        }
        public static float HorizontalSlider(Rect r, float value, float left, float right)
        {
            float v = Mathf.Clamp(Value("slider", value), Math.Min(left, right), Math.Max(left, right));
            Record("slider", v.ToString(System.Globalization.CultureInfo.InvariantCulture), r, v);
            return v;
        }
        public static void DrawTexture(Rect r, Texture image) => Record("texture", image?.name, r);
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    // Layout controls flow down the screen from the area they are in; each takes its asked-for size or a line's.
    public static class GUILayout
    {
        // A group lays its controls out down the screen, or across it in a horizontal group, from where it starts.
        sealed class Group { public float x, y, w, used, thick; public bool across; }
        static readonly Stack<Group> groups = new Stack<Group>();
        static Group g;
        internal static void Reset() { groups.Clear(); g = new Group { w = Screen.width }; }

        static void Take(float along, float cross) { g.used += along; g.thick = Math.Max(g.thick, cross); }
        static Rect Next(GUILayoutOption[] options)
        {
            // Unity sizes a layout control from its content and style; this stub gives each a
            // fixed height of 21 and a width of 100 across or the group's width down, unless Width
            // or Height options are given.
            float w = g.across ? 100 : g.w, h = 21;
            foreach (var o in options) { if (o.kind == "w") w = o.value; if (o.kind == "h") h = o.value; }
            var r = g.across ? new Rect(g.x + g.used, g.y, w, h) : new Rect(g.x, g.y + g.used, w, h);
            if (g.across) Take(w, h); else Take(h, w);
            return r;
        }
        static void Push(Rect at, bool across) { groups.Push(g); g = new Group { x = at.x, y = at.y, w = at.width, across = across }; }
        static void Begin(bool across) => Push(g.across ? new Rect(g.x + g.used, g.y, 100, 0) : new Rect(g.x, g.y + g.used, g.w, 0), across);
        static void End()
        {
            Group inner = g;
            g = groups.Pop();
            bool same = inner.across == g.across;
            Take(same ? inner.used : inner.thick, same ? inner.thick : inner.used);
        }

        public static GUILayoutOption Width(float w) => new GUILayoutOption("w", w);
        public static GUILayoutOption Height(float h) => new GUILayoutOption("h", h);

        public static void Label(string text, params GUILayoutOption[] o) => GUI.Label(Next(o), text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Label(Next(o), text);
        public static bool Button(string text, params GUILayoutOption[] o) => GUI.Button(Next(o), text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Button(Next(o), text);
        public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] o) => GUI.HorizontalSlider(Next(o), value, left, right);
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] o)
        {
            // xCount is ignored and no grid is laid out, where Unity uses it as the number of
            // columns; the whole grid shares one control's rect.
            Rect r = Next(o);
            int v = GUI.Value("grid", selected);
            foreach (var t in texts) GUI.Record("grid", t, r, v);
            for (int i = 0; i < texts.Length; i++)
                if (GUI.Clicked(texts[i]) && i != selected) v = i;
            return v;
        }
        public static void Space(float pixels) => g.used += pixels;
        // An area and a scroll view's inside are groups of their own, placed where they are given.
        public static void BeginArea(Rect r) => Push(r, false);
        public static void EndArea() => g = groups.Pop();
        public static void BeginHorizontal(params GUILayoutOption[] o) => Begin(true);
        public static void EndHorizontal() => End();
        public static void BeginVertical(params GUILayoutOption[] o) => Begin(false);
        public static void EndVertical() => End();
        public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] o)
        {
            Rect view = Next(o);
            Push(new Rect(view.x - scroll.x, view.y - scroll.y, view.width, 0), false);
            // Unity returns the scroll position as the user changed it and clips the content to
            // the view; this stub returns scroll unchanged and clips nothing.
            return scroll;
        }
        public static void EndScrollView() => g = groups.Pop();
    }
}
