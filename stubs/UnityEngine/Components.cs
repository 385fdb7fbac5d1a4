// Stand-in for UnityEngine's built-in components and assets. Nothing is drawn, played or simulated: renderers,
// materials, meshes, audio sources, particles, text meshes and lines hold the values code sets, so code and the
// host's text screen read them back. Camera projects for real; Physics.Raycast tests rays against collider bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; SetColor("_Color", Color.white); }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var p in source._props) _props[p.Key] = p.Value;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { set { SetTextureScale("_MainTex", value); } }
        T Get<T>(string k, T d) { object v; return _props.TryGetValue(k, out v) && v is T ? (T)v : d; }
        public void SetColor(string p, Color c) { _props[p] = c; }
        public Color GetColor(string p) { return Get(p, Color.white); }
        public void SetFloat(string p, float f) { _props[p] = f; }
        public void SetTexture(string p, Texture t) { _props[p] = t; }
        public void SetTextureOffset(string p, Vector2 v) { _props[p + "_ST_offset"] = v; }
        public void SetTextureScale(string p, Vector2 v) { _props[p + "_ST_scale"] = v; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        /// <summary>
        /// mergeSubMeshes is not read, and only vertices, uv and triangles are combined; each
        /// instance's triangle indices are shifted by the vertex count before it, so index 0 of a
        /// second mesh becomes 4 after a four-vertex first mesh. Unity keeps one submesh per
        /// instance when mergeSubMeshes is false, and it also combines normals, colors and the
        /// other channels.
        /// </summary>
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
        }
    }

    public struct CombineInstance { public Mesh mesh; public Matrix4x4 transform; }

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
        public bool enabled = true;
        public Material sharedMaterial { get { return _shared.Length > 0 ? _shared[0] : null; } set { _shared = new[] { value }; _instanced = false; } }
        public Material material
        {
            get
            {
                if (!_instanced) { _shared = _shared.Length == 0 ? new[] { new Material((Shader)null) } : _shared.Select(m => m == null ? null : new Material(m)).ToArray(); _instanced = true; }
                return _shared[0];
            }
            set { sharedMaterial = value; _instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        /// <summary>The line's points, as code set them.</summary>
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int n) { Array.Resize(ref positions, n); }
        public void SetPosition(int i, Vector3 p) { positions[i] = p; }
    }
    public class TrailRenderer : Renderer { public float time = 5; }

    public enum TextAnchor { UpperRight = 2 }
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>
    /// length is a settable field that defaults to 1 second, and AudioSource.isPlaying measures
    /// unscaled time against it; in Unity it is read-only and comes from the clip's audio data.
    /// </summary>
    public class AudioClip : Object { public float length = 1f; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        bool _playing, _paused;
        float _startedAt;
        public bool isPlaying { get { return _playing && !_paused && (loop || Time.unscaledTime - _startedAt < (clip == null ? 0f : clip.length)); } }
        public void Play() { _playing = true; _paused = false; _startedAt = Time.unscaledTime; }
        public void Stop() { _playing = false; _paused = false; }
        public void Pause() { _paused = true; }
        public void UnPause() { _paused = false; }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5, duration = 5;
        public bool loop = true;
        /// <summary>
        /// Play and Stop change nothing here, so Stop does not end emission and there is no playing
        /// state to read back; Unity's Stop halts emission.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class AnimationState { public float speed = 1f; }
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        string _playing;
        public AnimationState this[string name]
        {
            // Any name gives a state, which is made on first use; Unity gives null for a name that
            // has no clip.
            get { AnimationState s; if (!_states.TryGetValue(name, out s)) _states[name] = s = new AnimationState(); return s; }
        }
        public bool IsPlaying(string name) { return _playing == name; }
        /// <summary>
        /// Any name is accepted and true is returned. IsPlaying then stays true for that name until
        /// Stop or another Play, since no clip ever ends. Unity returns false when there is no such
        /// clip and stops a non-looping clip at its end.
        /// </summary>
        public bool Play(string name) { _playing = name; return true; }
        public void Stop() { _playing = null; }
    }

    public enum CameraClearFlags { Skybox = 1, Depth = 3 }
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); } }
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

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
    }

    public class Collider : Component
    {
        public bool enabled = true;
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
            // The ray is tested against the collider's axis-aligned world bounds, not its shape,
            // so a rotated box is hit anywhere inside its enclosing box; Unity's Collider.Raycast
            // tests the collider's own shape.
            if (!enabled || !bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
            hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }
    public class CharacterController : Collider
    {
        /// <summary>
        /// isGrounded is always true. Move shifts the transform by the full motion with no
        /// collision test and always reports Below, whereas Unity's CharacterController stops at
        /// colliders and reports the sides it actually touched.
        /// </summary>
        public bool isGrounded { get { return true; } }
        public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.Below; }
    }
    [Flags] public enum RigidbodyConstraints { FreezePosition = 14, FreezeRotation = 112 }
    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name)
        {
            int i = _names.IndexOf(name);
            // An unknown name is appended as a new layer and its index is returned; the first new
            // name gets 6. Unity returns -1 for a layer name that is not defined.
            if (i < 0) { _names.Add(name); i = _names.Count - 1; }
            return i;
        }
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
            // Hits are sorted nearest first, and Raycast relies on that to take the closest one;
            // Unity's RaycastAll returns them in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
    }
}
namespace UnityEngine { [System.Flags] public enum CollisionFlags { Below = 4 } }
