// Stand-in for UnityEngine's built-in components and assets. Nothing is drawn, played or simulated: renderers,
// materials, meshes, audio sources, particles, text meshes and lines hold the values code sets, so code and the
// host's text screen read them back. Camera projects for real; Physics.Raycast tests rays against collider bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;
        public Material(Shader shader) { this.shader = shader; SetColor("_Color", Color.white); }
        public Material(Material source)
        {
            shader = source.shader; renderQueue = source.renderQueue; name = source.name;
            foreach (var p in source._props) _props[p.Key] = p.Value;
        }
        public bool HasProperty(string p) { return _props.ContainsKey(p); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        T Get<T>(string k, T d) { object v; return _props.TryGetValue(k, out v) && v is T ? (T)v : d; }
        public void SetColor(string p, Color c) { _props[p] = c; }
        public Color GetColor(string p) { return Get(p, Color.white); }
        public void SetFloat(string p, float f) { _props[p] = f; }
        public float GetFloat(string p) { return Get(p, 0f); }
        public void SetInt(string p, int i) { _props[p] = (float)i; }
        public void SetTexture(string p, Texture t) { _props[p] = t; }
        public Texture GetTexture(string p) { return Get<Texture>(p, null); }
        public void SetTextureOffset(string p, Vector2 v) { _props[p + "_ST_offset"] = v; }
        public Vector2 GetTextureOffset(string p) { return Get(p + "_ST_offset", Vector2.zero); }
        public void SetTextureScale(string p, Vector2 v) { _props[p + "_ST_scale"] = v; }
        public Vector2 GetTextureScale(string p) { return Get(p + "_ST_scale", Vector2.one); }
        public void SetVector(string p, Vector4 v) { _props[p] = v; }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }
    public class Texture2D : Texture
    {
        Color[] _pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; _pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void SetPixel(int x, int y, Color c) { _pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) { return _pixels[y * width + x]; }
        public void Apply() { }
    }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(_text); } }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Bounds bounds;
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var v = new List<Vector3>(); var u = new List<Vector2>(); var t = new List<int>();
            foreach (CombineInstance c in combine)
            {
                if (c.mesh == null) continue;
                int at = v.Count;
                v.AddRange(useMatrices ? c.mesh.vertices.Select(x => c.transform.MultiplyPoint3x4(x)) : c.mesh.vertices);
                u.AddRange(c.mesh.uv);
                t.AddRange(c.mesh.triangles.Select(i => i + at));
            }
            vertices = v.ToArray(); uv = u.ToArray(); triangles = t.ToArray();
            RecalculateBounds();
        }
        public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public struct CombineInstance { public Mesh mesh; public Matrix4x4 transform; public int subMeshIndex; }

    public class MeshFilter : Component
    {
        Mesh _mesh, _shared;
        public Mesh sharedMesh { get { return _shared; } set { _shared = value; _mesh = null; } }
        public Mesh mesh
        {
            get
            {
                if (_mesh == null) { _mesh = _shared == null ? new Mesh() : (Mesh)Instantiate(_shared); _shared = _mesh; }
                return _mesh;
            }
            set { _mesh = _shared = value; }
        }
    }

    public class Renderer : Component
    {
        Material[] _shared = new Material[0];
        bool _instanced;
        public bool enabled = true, castShadows, receiveShadows;
        public int sortingOrder, lightmapIndex = -1;
        public string sortingLayerName = "Default";
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material sharedMaterial { get { return _shared.Length > 0 ? _shared[0] : null; } set { _shared = new[] { value }; _instanced = false; } }
        public Material[] sharedMaterials { get { return _shared; } set { _shared = value; _instanced = false; } }
        public Material material
        {
            get
            {
                if (!_instanced) { _shared = _shared.Length == 0 ? new[] { new Material((Shader)null) } : _shared.Select(m => m == null ? null : new Material(m)).ToArray(); _instanced = true; }
                return _shared[0];
            }
            set { sharedMaterial = value; _instanced = true; }
        }
        public Material[] materials { get { Material m = material; return _shared; } set { _shared = value; _instanced = true; } }
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                return Collider.WorldBounds(transform, local);
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public bool useWorldSpace = true;
        public float startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public void SetVertexCount(int n) { Array.Resize(ref positions, n); }
        public int positionCount { get { return positions.Length; } set { SetVertexCount(value); } }
        public void SetPosition(int i, Vector3 p) { positions[i] = p; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }
    public class TrailRenderer : Renderer { public float time = 5, startWidth = 1, endWidth = 1; }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object { public Material material; }
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public float characterSize = 1, lineSpacing = 1, offsetZ, tabSize = 4;
        public bool richText = true;
    }

    public class AudioClip : Object { public float length = 1f; public int samples, channels = 1, frequency = 44100; }
    public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time, minDistance = 1, maxDistance = 500;
        public bool loop, mute, playOnAwake = true, ignoreListenerVolume, ignoreListenerPause;
        bool _playing, _paused;
        float _startedAt;
        public bool isPlaying { get { return _playing && !_paused && (loop || Time.unscaledTime - _startedAt < (clip == null ? 0f : clip.length / Math.Max(pitch, 0.01f))); } }
        public void Play() { _playing = true; _paused = false; _startedAt = Time.unscaledTime; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { _playing = false; _paused = false; }
        public void Pause() { _paused = true; }
        public void UnPause() { _paused = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class ParticleSystem : Component
    {
        bool _playing;
        int _count;
        public float startLifetime = 5, startSize = 1, startSpeed = 5, emissionRate = 10, duration = 5, playbackSpeed = 1, startDelay;
        public Color startColor = Color.white;
        public bool loop = true, playOnAwake = true, enableEmission = true;
        public bool isPlaying { get { return _playing; } }
        public bool isStopped { get { return !_playing; } }
        public int particleCount { get { return _count; } }
        public void Play() { _playing = true; }
        public void Play(bool withChildren) { _playing = true; }
        public void Stop() { _playing = false; }
        public void Stop(bool withChildren) { _playing = false; }
        public void Pause() { _playing = false; }
        public void Clear() { _count = 0; }
        public void Emit(int n) { _count += n; }
        public void Simulate(float t) { }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }
    public class AnimationState
    {
        public string name;
        public float speed = 1f, time, weight, length = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public AnimationClip clip;
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
    }
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        string _playing;
        public AnimationClip clip;
        public WrapMode wrapMode;
        public bool playAutomatically = true;
        public AnimationState this[string name]
        {
            get { AnimationState s; if (!_states.TryGetValue(name, out s)) _states[name] = s = new AnimationState { name = name }; return s; }
        }
        public bool isPlaying { get { return _playing != null; } }
        public bool IsPlaying(string name) { return _playing == name; }
        public bool Play() { return Play(clip != null ? clip.name : "default"); }
        public bool Play(string name) { _playing = name; this[name].time = 0; this[name].enabled = true; return true; }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fade) { Play(name); }
        public void Stop() { _playing = null; }
        public void Stop(string name) { if (_playing == name) _playing = null; }
        public void Sample() { }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; this[name].length = c.length; }
        public System.Collections.IEnumerator GetEnumerator() { return _states.Values.ToList().GetEnumerator(); }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1, range = 10, spotAngle = 30; public LightType type; }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); } }
        public static Camera current { get { return main; } }
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }

        // Half extents of the view at a distance z in front of the camera.
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;
            return new Vector2(h * aspect, h);
        }
        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            Vector2 h = HalfView(l.z);
            return new Vector3((l.x / h.x + 1f) / 2f, (l.y / h.y + 1f) / 2f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 h = HalfView(v.z);
            Vector3 l = new Vector3((v.x * 2f - 1f) * h.x, (v.y * 2f - 1f) * h.y, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 v = ScreenToViewportPoint(s);
            if (orthographic)
            {
                v.z = nearClipPlane;
                return new Ray(ViewportToWorldPoint(v), transform.forward);
            }
            v.z = 1f;
            return new Ray(transform.position, ViewportToWorldPoint(v) - transform.position);
        }
        public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
        public Bounds bounds { get { return WorldBounds(transform, LocalBounds); } }
        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 mn = local.min, mx = local.max;
            Bounds b = new Bounds(t.TransformPoint(mn), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
            return b;
        }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            float d;
            hit = new RaycastHit();
            if (!enabled || !bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
            hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Bounds b = bounds; Vector3 a = b.min, c = b.max;
            return new Vector3(Mathf.Clamp(p.x, a.x, c.x), Mathf.Clamp(p.y, a.y, c.y), Mathf.Clamp(p.z, a.z, c.z));
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        protected override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        protected override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; } }
    }
    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f;
        public Vector3 velocity;
        public bool isGrounded { get { return true; } }
        public CollisionFlags Move(Vector3 motion) { transform.position += motion; velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero; return CollisionFlags.Below; }
        public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return true; }
    }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1, drag;
        public void AddForce(Vector3 f) { velocity += f / mass * Time.deltaTime; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name)
        {
            int i = _names.IndexOf(name);
            if (i < 0) { _names.Add(name); i = _names.Count - 1; }
            return i;
        }
        public static string LayerToName(int layer) { return layer < _names.Count ? _names[layer] : ""; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit h;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, maxDistance)) hits.Add(h);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(new Ray(origin, direction), out hit, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), maxDistance); }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static class RenderSettings { public static bool fog; public static Color fogColor, ambientLight; public static float fogDensity; }
    public static class QualitySettings { public static int antiAliasing, vSyncCount; public static int GetQualityLevel() { return 0; } public static void SetQualityLevel(int l) { } }
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawCube(Vector3 c, Vector3 s) { }
    }
}
namespace UnityEngine { [System.Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 } }
