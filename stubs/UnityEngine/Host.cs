// Not engine API: the host's side of the stand-in for the Unity engine. The host (a test, or the start program)
// resets the engine, registers scene builders, builds and starts scenes, runs frames, gives input, clicks and types
// in the UI and IMGUI, and reads back the log, the sounds played, the IMGUI drawn, opened URLs and quit requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();
        static string tempData;

        // A fresh engine, as a new start of the game: no objects, scenes, input or logs; time at 0; saved prefs in
        // dataPath (a new temporary folder when none is given, removed at the next reset). Script classes' static fields go back to their first values.
        public static void Reset(string dataPath = null)
        {
            Engine.Reset(); Time.Reset(); Physics.Reset(); SceneManager.Reset(); GUI.Reset(); Application.Reset();
            Screen.Reset(); Input.Reset(); Cursor.Reset(); QualitySettings.Reset(); RenderSettings.Reset();
            Debug.entries.Clear(); AudioSource.played.Clear();
            AudioListener.pause = false; AudioListener.volume = 1f;
            if (dataPath == null || dataPath != tempData)
            {
                if (tempData != null && Directory.Exists(tempData)) Directory.Delete(tempData, true);
                tempData = dataPath == null ? Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N")) : null;
            }
            Application.persistentDataPath = dataPath ?? tempData;
            PlayerPrefs.Forget();
            foreach (var s in statics) s.Key.SetValue(null, s.Value);
        }

        // Remembers a script class's static fields as they first were, to restore at Reset.
        internal static void RememberStatics(Type t)
        {
            if (t.Assembly == typeof(Host).Assembly) return;
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly && !statics.ContainsKey(f)) statics[f] = f.GetValue(null);
        }

        // ---- scenes ----
        public static void Register(string scene, Action build) => SceneManager.builders.Add((scene, build));
        public static void Load(string scene)
        {
            if (SceneManager.IndexOf(scene) < 0) Register(scene, () => { });
            SceneManager.Load(scene);
        }
        // Builds objects into the running scene; they come alive once the builder is done, as a scene's objects do.
        public static void Build(Action build) => Engine.Build(build);
        public static string Scene => SceneManager.GetActiveScene().name;

        // ---- frames ----
        public static float FrameTime { get => Engine.frameTime; set => Engine.frameTime = value; }
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }
        public static void Run(float seconds)
        {
            double end = Time.unscaledTimeD + seconds - 1e-6;
            while (Time.unscaledTimeD < end) Engine.Frame();
        }
        // Runs frames until the condition holds, at most for the given seconds; whether it came to hold.
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            double end = Time.unscaledTimeD + seconds;
            while (!condition())
            {
                if (Time.unscaledTimeD >= end) return false;
                Engine.Frame();
            }
            return true;
        }

        // ---- input: each takes effect at the start of the next frame ----
        public static void Press(KeyCode key) => Input.Queue(key, true);
        public static void Release(KeyCode key) => Input.Queue(key, false);
        // Presses the key for one frame, then lets it go.
        public static void Tap(KeyCode key) { Press(key); Step(); Release(key); Step(); }
        public static void MouseDown(int button = 0) => Press(KeyCode.Mouse0 + button);
        public static void MouseUp(int button = 0) => Release(KeyCode.Mouse0 + button);
        public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void MoveMouse(Vector3 screenPoint) => Input.mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0);
        // Moves the mouse by so much over the next frame (the Mouse X and Mouse Y axes).
        public static void MouseAxes(float x, float y) { Input.QueueAxis(0, x); Input.QueueAxis(1, y); }
        public static void Scroll(float delta) => Input.QueueAxis(2, delta);

        // ---- UI ----
        // Clicks the active button of that object's name; whether it acted (an inactive or non-interactable one doesn't).
        public static bool Click(string buttonName)
        {
            var b = Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == buttonName);
            return b != null && b.Press();
        }
        public static bool Type(string inputFieldName, string text)
        {
            var f = Object.FindObjectsOfType<InputField>().FirstOrDefault(x => x.name == inputFieldName && x.isActiveAndEnabled && x.interactable);
            if (f == null) return false;
            f.Type(text);
            return true;
        }

        // ---- IMGUI ----
        // Clicks the IMGUI button of that label (the n-th of that label) in the next frame's pass; whether it was there.
        public static bool ClickGUI(string label, int n = 0)
        {
            GUI.clicks.Add((label, n));
            Engine.Frame();
            return GUI.clicked.Contains((label, n));
        }
        // Sets what the n-th control of a kind ("slider", "grid", "textfield") returns in the next pass.
        public static void SetGUI(string kind, int n, object value) => GUI.values[(kind, n)] = value;
        public static IReadOnlyList<GuiItem> Gui => GUI.lastPass;
        public static IEnumerable<string> GuiTexts => GUI.lastPass.Select(i => i.text);

        // ---- what came out ----
        public static IReadOnlyList<LogEntry> Log => Debug.entries;
        public static void ClearLog() => Debug.entries.Clear();
        public static bool Logged(LogType type, string part) => Debug.entries.Any(e => e.type == type && e.message.Contains(part));
        public static IReadOnlyList<PlayedSound> Played => AudioSource.played;
        public static bool PlayedClip(AudioClip clip) => AudioSource.played.Any(p => p.clip == clip);
        public static IReadOnlyList<string> OpenedURLs => Application.openedURLs;
        public static bool QuitRequested => Application.quitRequested;
        public static IReadOnlyList<string> AnimatorLog(Animator animator) => animator.record;
        // The host closes the game: every script gets OnApplicationQuit.
        public static void Quit() => Application.Quit();
    }
}
