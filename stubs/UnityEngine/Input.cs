// A stand-in for the Unity engine: keyboard and mouse input, the named axes of the game's input settings, and Event.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, LeftCommand = 310,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();
        static readonly float[] mouseAxes = new float[3], queuedAxes = new float[3];
        static string queuedText = "";
        static Dictionary<string, (KeyCode[] pos, KeyCode[] neg, int mouse)> axes;

        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; private set; } = "";
        public static bool anyKeyDown => down.Count > 0;
        // This frame's event, which Event.current shows only while OnGUI runs.
        internal static Event frameEvent;

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); queued.Clear();
            Array.Clear(mouseAxes); Array.Clear(queuedAxes); queuedText = ""; inputString = "";
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            frameEvent = new Event();
        }

        // What the host presses, releases, moves or types takes effect at the start of the next frame.
        internal static void Queue(KeyCode key, bool press) => queued.Add((key, press));
        internal static void QueueAxis(int axis, float value) => queuedAxes[axis] += value;

        internal static void BeginFrame()
        {
            foreach (var (key, press) in queued)
            {
                if (press && held.Add(key)) down.Add(key);
                if (!press && held.Remove(key)) up.Add(key);
            }
            queued.Clear();
            Array.Copy(queuedAxes, mouseAxes, mouseAxes.Length);
            Array.Clear(queuedAxes);
            inputString = queuedText;
            queuedText = "";
            KeyCode pressed = down.FirstOrDefault(k => k < KeyCode.Mouse0);
            var e = new Event();
            if (pressed != KeyCode.None) { e.type = EventType.KeyDown; e.keyCode = pressed; }
            else if (down.Any(k => k >= KeyCode.Mouse0)) { e.type = EventType.MouseDown; e.button = down.First(k => k >= KeyCode.Mouse0) - KeyCode.Mouse0; }
            e.mousePosition = new Vector2(mousePosition.x, Screen.height - mousePosition.y);
            frameEvent = e;
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        // Key names as the engine writes them: "a", "space", "left shift", "up", "[1]", "mouse 0".
        static KeyCode KeyFromName(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            if (n.Length == 1 && char.IsLetter(n[0])) return KeyCode.A + (n[0] - 'a');
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n.StartsWith("[") && n.Length == 3 && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            if (n.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(n.Substring(6));
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "escape": return KeyCode.Escape;
            }
            if (Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k)) return k;
            throw new ArgumentException($"Input Key named: {name} is unknown");
        }

        // The named axes come from ProjectSettings/InputManager.txt beside the game: "Name: positive keys / negative keys", or "Name: mouse N".
        static (KeyCode[] pos, KeyCode[] neg, int mouse) Axis(string name)
        {
            if (axes == null)
            {
                axes = new Dictionary<string, (KeyCode[], KeyCode[], int)>();
                string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.txt");
                foreach (var raw in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                {
                    string line = raw.Trim();
                    int colon = line.IndexOf(':');
                    if (line.Length == 0 || line.StartsWith("#") || colon < 0) continue;
                    string axisName = line.Substring(0, colon).Trim(), def = line.Substring(colon + 1).Trim();
                    if (def.StartsWith("mouse ")) { axes[axisName] = (new KeyCode[0], new KeyCode[0], int.Parse(def.Substring(6))); continue; }
                    string[] sides = def.Split('/');
                    KeyCode[] Keys(string s) => s.Split(',').Select(k => k.Trim()).Where(k => k.Length > 0).Select(k => Enum.Parse<KeyCode>(k)).ToArray();
                    axes[axisName] = (Keys(sides[0]), sides.Length > 1 ? Keys(sides[1]) : new KeyCode[0], -1);
                }
            }
            if (!axes.TryGetValue(name, out var axis)) throw new ArgumentException($"Input Axis {name} is not setup.");
            return axis;
        }

        public static float GetAxisRaw(string name)
        {
            var a = Axis(name);
            if (a.mouse >= 0) return mouseAxes[a.mouse];
            float v = 0;
            if (a.pos.Any(held.Contains)) v += 1;
            if (a.neg.Any(held.Contains)) v -= 1;
            return v;
        }
        /// <summary>
        /// GetAxis returns the raw value here, so a keyboard axis jumps straight to -1, 0 or 1.
        /// Unity's GetAxis instead eases keyboard axes toward that target using each axis's
        /// sensitivity and gravity settings.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);
        public static bool GetButton(string name) { var a = Axis(name); return a.pos.Concat(a.neg).Any(held.Contains); }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type = EventType.Repaint;
        public KeyCode keyCode;
        public int button;
        public Vector2 mousePosition;
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        internal static void Reset() { lockState = CursorLockMode.None; visible = true; }
    }
}
