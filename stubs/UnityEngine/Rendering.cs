// A stand-in for the Unity engine: cameras, screen and quality settings, renderers, materials, textures,
// meshes, lights, animators, curves and particle systems. Nothing is drawn; each keeps the state it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
    public enum LightType { Spot, Directional, Point, Area }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        /// <summary>
        /// Computed from the screen and read-only here; Unity's Camera.aspect can also be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Engine.FindAll<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ViewportPointToRay(Vector3 v)
        {
            float x = v.x * 2 - 1, y = v.y * 2 - 1;
            if (orthographic)
            {
                Vector3 o = transform.position + transform.rotation * new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane);
                return new Ray(o, transform.forward);
            }
            Vector3 local = new Vector3(x * TanHalf * aspect, y * TanHalf, 1);
            return new Ray(transform.position + transform.rotation * (local * nearClipPlane), transform.rotation * local);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic)
                return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2, (l.y / orthographicSize + 1) / 2, l.z);
            float z = l.z == 0 ? 1e-6f : l.z;
            return new Vector3((l.x / (z * TanHalf * aspect) + 1) / 2, (l.y / (z * TanHalf) + 1) / 2, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// A fixed list of three modes at 60 Hz; Unity lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { Res(1280, 720), Res(1600, 900), Res(1920, 1080) };
        public static Resolution currentResolution => Res(width, height);
        static Resolution Res(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() { width = 1920; height = 1080; fullScreen = true; }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, names.Length - 1);
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static float shadowDistance { get; set; } = 150f;
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        internal static void Reset() { level = 3; anisotropicFiltering = AnisotropicFiltering.Enable; shadowDistance = 150f; vSyncCount = 1; antiAliasing = 0; }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300f, ambientIntensity = 1f;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color fogColor = Color.gray, ambientSkyColor = Color.gray, ambientEquatorColor = Color.gray, ambientGroundColor = Color.gray, ambientLight = Color.gray;
        public static Rendering.AmbientMode ambientMode = Rendering.AmbientMode.Skybox;
        public static Light sun;
        public static Material skybox;
        internal static void Reset()
        {
            fog = false; fogDensity = 0.01f; fogStartDistance = 0; fogEndDistance = 300f; ambientIntensity = 1f; fogMode = FogMode.ExponentialSquared;
            fogColor = ambientSkyColor = ambientEquatorColor = ambientGroundColor = ambientLight = Color.gray;
            ambientMode = Rendering.AmbientMode.Skybox; sun = null; skybox = null;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Returns a new shader for any name, and a new one on each call; Unity returns null when
        /// no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) ? (Color)v : Color.white;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? (Texture)v : null;
        public void SetTextureOffset(string n, Vector2 o) => props[n + "_Offset"] = o;
        public Vector2 GetTextureOffset(string n) => props.TryGetValue(n + "_Offset", out var v) ? (Vector2)v : Vector2.zero;
    }

    public class Texture : Object
    {
        internal int w = 64, h = 64;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;
        public bool isReadable = true;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { w = width; h = height; pixels = Enumerable.Repeat(Color.white, width * height).ToArray(); }
        static Texture2D white;
        public static Texture2D whiteTexture => white ??= new Texture2D(4, 4) { name = "UnityWhite" };
        // A coordinate off the texture is clamped or repeated by its wrap mode, as the engine does.
        int Index(int x, int y) => Wrap(y, h) * w + Wrap(x, w);
        int Wrap(int i, int n)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Mathf.Clamp(i, 0, n - 1);
            if (wrapMode == TextureWrapMode.MirrorOnce) return Mathf.Clamp(i < 0 ? -i - 1 : i, 0, n - 1);
            if (wrapMode == TextureWrapMode.Repeat) return (i % n + n) % n;
            i = (i % (2 * n) + 2 * n) % (2 * n);
            return i < n ? i : 2 * n - 1 - i;
        }
        public Color GetPixel(int x, int y)
        {
            if (!isReadable) throw new UnityException($"Texture '{name}' is not readable.");
            return pixels[Index(x, y)];
        }
        public void SetPixel(int x, int y, Color c) => pixels[Index(x, y)] = c;
        // Uploads the pixels to the graphics card, which the stand-in has none of: they are already in place.
        public void Apply() { }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class Font : Object { }

    public class Renderer : Component
    {
        bool enabledField = true;
        Material[] mats = new Material[0];
        bool instanced;
        public bool enabled { get => enabledField; set => enabledField = value; }
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { mats = value == null ? new Material[0] : new[] { value }; instanced = false; } }
        // The first read of material gives the renderer its own copy, as the engine does.
        public Material material
        {
            get { Instance(); return mats.Length > 0 ? mats[0] : null; }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials { get { Instance(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = true; } }
        void Instance()
        {
            if (instanced) return;
            if (mats.Length == 0) mats = new[] { new Material(Shader.Find("Standard")) };
            else mats = mats.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
            instanced = true;
        }
        public Bounds bounds
        {
            get
            {
                Mesh m = GetComponent<MeshFilter>()?.sharedMesh;
                Bounds l = m != null && m.vertices.Length > 0 ? m.bounds : new Bounds(Vector3.zero, Vector3.one);
                // Scales the mesh box by lossyScale without turning it, so a rotated renderer gets
                // a box that differs from Unity's world-space bounds.
                return new Bounds(transform.TransformPoint(l.center), Vector3.Scale(l.size, transform.lossyScale));
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        readonly List<int[]> subMeshes = new List<int[]> { new int[0] };
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        /// <summary>
        /// Plain fields, so reading them gives the stored array itself; Unity's normals and uv
        /// properties return copies.
        /// </summary>
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int subMeshCount { get => subMeshes.Count; set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); while (subMeshes.Count > value) subMeshes.RemoveAt(subMeshes.Count - 1); } }
        public int[] triangles { get => subMeshes.SelectMany(t => t).ToArray(); set { subMeshCount = 1; subMeshes[0] = (int[])value.Clone(); } }
        public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();
        public void SetTriangles(int[] tris, int submesh) => subMeshes[submesh] = (int[])tris.Clone();
        public Bounds bounds
        {
            get
            {
                if (verts.Length == 0) return new Bounds();
                Vector3 min = verts.Aggregate(Vector3.Min), max = verts.Aggregate(Vector3.Max);
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool instanced;
        public Mesh sharedMesh { get => shared; set { shared = value; instanced = false; } }
        // The first read of mesh gives the filter its own copy, as the engine does.
        public Mesh mesh
        {
            get
            {
                if (!instanced && shared != null)
                {
                    var m = new Mesh { name = shared.name + " Instance", vertices = shared.vertices, normals = (Vector3[])shared.normals.Clone(), uv = (Vector2[])shared.uv.Clone() };
                    m.subMeshCount = shared.subMeshCount;
                    for (int i = 0; i < shared.subMeshCount; i++) m.SetTriangles(shared.GetTriangles(i), i);
                    shared = m;
                }
                instanced = true;
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float range = 10f, intensity = 1f, spotAngle = 30f, shadowStrength = 1f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal readonly List<string> record = new List<string>();
        public float speed = 1f;
        /// <summary>
        /// Only triggers are kept, each name added to record in call order; no states or
        /// transitions run as in Unity's Animator.
        /// </summary>
        public void SetTrigger(string n) { parameters[n] = true; record.Add(n); }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public int length => keys.Length;
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0;
            return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
        }

        // Hermite interpolation between the keys around t, clamped at the ends.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 0;
            while (keys[i + 1].time < t) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Circle = 10 }

    public struct ParticleSystemMinMaxCurve
    {
        public float constant;
        public static implicit operator ParticleSystemMinMaxCurve(float v) => new ParticleSystemMinMaxCurve { constant = v };
    }
    public struct ParticleSystemMinMaxGradient
    {
        public Color color;
        public static implicit operator ParticleSystemMinMaxGradient(Color c) => new ParticleSystemMinMaxGradient { color = c };
    }

    public class ParticleSystem : Component
    {
        internal int emitted;
        internal readonly Settings settings = new Settings();
        internal sealed class Settings
        {
            public ParticleSystemMinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, rateOverTime = 10f;
            public ParticleSystemMinMaxGradient startColor = Color.white;
            public ParticleSystemSimulationSpace simulationSpace;
            public bool loop = true, emissionEnabled = true;
            public float radius = 1f;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
        }

        public struct MainModule
        {
            internal Settings s;
            public ParticleSystemMinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public ParticleSystemMinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public ParticleSystemMinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public ParticleSystemMinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => s.simulationSpace; set => s.simulationSpace = value; }
            public bool loop { get => s.loop; set => s.loop = value; }
        }
        public struct EmissionModule
        {
            internal Settings s;
            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
            public ParticleSystemMinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
        }
        public struct ShapeModule
        {
            internal Settings s;
            public ParticleSystemShapeType shapeType { get => s.shapeType; set => s.shapeType = value; }
            public float radius { get => s.radius; set => s.radius = value; }
        }
        public struct EmitParams
        {
            public Vector3 position, velocity;
            public float startSize, startLifetime;
            public Color32 startColor;
        }

        public MainModule main => new MainModule { s = settings };
        public EmissionModule emission => new EmissionModule { s = settings };
        public ShapeModule shape => new ShapeModule { s = settings };
        /// <summary>
        /// Only adds count to emitted, ignoring the parameters; Unity spawns that many particles
        /// with them.
        /// </summary>
        public void Emit(EmitParams p, int count) => emitted += count;
    }
    public class ParticleSystemRenderer : Renderer { }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32(Color c) =>
            new Color32((byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    // Gizmos draw only in the editor's scene view; a built game, like this stand-in, draws none.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
