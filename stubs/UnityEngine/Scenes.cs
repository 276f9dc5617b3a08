// A stand-in for the Unity engine: scenes and their loading, PlayerPrefs, Application, Debug and the Resources folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string sceneName;
        public string name => sceneName;
        public GameObject[] GetRootGameObjects()
        {
            string n = sceneName;
            return Engine.objects.Where(o => o.transform.parent == null && !o.kept && o.sceneField.sceneName == n).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.sceneName == b.sceneName;
        public static bool operator !=(Scene a, Scene b) => a.sceneName != b.sceneName;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => sceneName?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        static Scene active = new Scene { sceneName = "" };
        static string pending;
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => active;

        internal static void Reset()
        {
            builders.Clear(); pending = null; operations.Clear(); sceneLoaded = null; sceneUnloaded = null;
            active = new Scene { sceneName = "" };
        }

        internal static int IndexOf(string name) => builders.FindIndex(b => b.name == name);

        public static void LoadScene(string name)
        {
            if (IndexOf(name) < 0)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pending = name;
        }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            LoadScene(name);
            if (pending != name) return null;
            var op = new AsyncOperation();
            operations.Add(op);
            return op;
        }

        // A requested load takes effect at the end of the frame.
        internal static void EndOfFrame()
        {
            if (pending == null) return;
            if (operations.Any(o => !o.allowSceneActivation)) return;
            string name = pending;
            pending = null;
            Load(name);
            foreach (var op in operations) op.Finish();
            operations.Clear();
        }

        // Destroys what the last scene held, but for what was kept, and builds the named one.
        internal static void Load(string name)
        {
            int index = IndexOf(name);
            Scene old = active;
            foreach (var go in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Engine.DestroyNow(go);
            if (old.sceneName != "") sceneUnloaded?.Invoke(old);
            active = new Scene { sceneName = name };
            Time.levelLoadTime = Time.timeD;
            Engine.Build(builders[index].build);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public bool allowSceneActivation = true;
        /// <summary>
        /// A handler added after Finish has run is never called in this stub, whereas Unity calls a
        /// handler registered on an already completed operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; completed?.Invoke(this); }
    }

    // Kept in a file under Application.persistentDataPath, written as it changes.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        values[key] = p[0] == "int" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(kv =>
                (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Escape(kv.Key) + "\t" +
                Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Every set rewrites the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : def;
        public static float GetFloat(string key, float def = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) && v is string s ? s : def;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        internal static void Forget() { values = null; loadedFrom = null; }
    }


    public static class Application
    {
        internal static readonly List<string> openedURLs = new List<string>();
        internal static bool quitRequested;
        /// <summary>
        /// Fixed to a SaveData folder beside the program and settable internally, unlike Unity,
        /// which picks a per-user folder for each platform.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(AppContext.BaseDirectory, "SaveData");
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always false in this stub, unlike Unity, which gives true on mobile platforms.
        /// </summary>
        public static bool isMobilePlatform => false;
        public static event Action quitting;

        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Engine.QuitAll();
            quitting?.Invoke();
        }
        /// <summary>
        /// Only records the address in openedURLs, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => openedURLs.Add(url);
        public static bool CanStreamedLevelBeLoaded(string name) => SceneManagement.SceneManager.IndexOf(name) >= 0;

        internal static void Reset() { openedURLs.Clear(); quitRequested = false; targetFrameRate = -1; quitting = null; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    // One line the game logged.
    public sealed class LogEntry
    {
        public LogType type;
        public string message;
        public override string ToString() => $"[{type}] {message}";
    }

    public static class Debug
    {
        internal static readonly List<LogEntry> entries = new List<LogEntry>();
        public static bool echo = true;
        static void Add(LogType type, object message)
        {
            var e = new LogEntry { type = type, message = message?.ToString() ?? "Null" };
            entries.Add(e);
            if (echo) Console.WriteLine(e);
        }
        public static void Log(object message) => Add(LogType.Log, message);
        public static void LogWarning(object message) => Add(LogType.Warning, message);
        public static void LogError(object message) => Add(LogType.Error, message);
        public static void LogException(Exception e) => Add(LogType.Exception, e);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }

    // The game's Resources folder, copied beside the program: a file is loaded by its path without the extension.
    internal static class Assets
    {
        internal static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": asset = Wav(file); break;
                case ".txt": case ".json": asset = new TextAsset(File.ReadAllText(file)); break;
                // Files other than .wav, .txt or .json give null in this stub, unlike Unity's
                // Resources.Load, which loads any imported asset type.
                default: return null;
            }
            asset.name = Path.GetFileName(path);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        // A clip's length from a WAV file's header: its data size over the bytes a second.
        static AudioClip Wav(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            int channels = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34);
            int data = 12;
            while (data + 8 <= b.Length && Encoding.ASCII.GetString(b, data, 4) != "data") data += 8 + BitConverter.ToInt32(b, data + 4);
            int size = data + 8 <= b.Length ? BitConverter.ToInt32(b, data + 4) : 0;
            return AudioClip.Create(Path.GetFileNameWithoutExtension(file), size / Math.Max(1, channels * bits / 8), channels, rate, false);
        }
    }
}
