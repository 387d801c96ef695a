// Stand-in for the Unity engine (UnityEngine): rendering types; they hold their state and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4, PVRTC_RGBA4 = 33, ETC2_RGBA8 = 47 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        // Each property name gets its own id, the same one on every call.
        public static int PropertyToID(string name)
        {
            lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> props = new Dictionary<int, object>();
        public int renderQueue = -1;
        /// <summary>
        /// The shader argument is dropped, so the material keeps no shader; Unity's Material stores
        /// the shader it is given.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source) { name = source.name; renderQueue = source.renderQueue; props = new Dictionary<int, object>(source.props); }
        T Get<T>(int id, T def) => props.TryGetValue(id, out object v) && v is T t ? t : def;
        public Color color { get => Get(Shader.PropertyToID("_Color"), default(Color)); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { set => SetTextureOffset("_MainTex", value); }
        public void SetColor(string name, Color c) => props[Shader.PropertyToID(name)] = c;
        public void SetFloat(int id, float v) => props[id] = v;
        public void SetInt(int id, int v) => props[id] = (float)v;
        public void SetTexture(string name, Texture t) => props[Shader.PropertyToID(name)] = t;
        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name), null);
        public void SetTextureOffset(string name, Vector2 v) => props[Shader.PropertyToID(name + "_ST_Offset")] = v;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.format = format; this.width = width; this.height = height;
            pixels = new Color32[Math.Max(0, width * height)];
        }
        // Coordinates outside the texture are clamped to its edge.
        int Index(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
        public void SetPixel(int x, int y, Color c)
        {
            if (pixels.Length == 0) return;
            Color32 p = c;
            if (format == TextureFormat.RGB24) p.a = 255;
            pixels[Index(x, y)] = p;
        }
        /// <summary>
        /// wrapMode is never consulted, so out-of-range coordinates are always clamped here, while
        /// Unity repeats them when wrapMode is Repeat.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels.Length == 0 ? default : pixels[Index(x, y)];
        // The pixels are cleared to the new size.
        public bool Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color32[Math.Max(0, width * height)]; return true; }
        /// <summary>
        /// Does nothing, because GetPixel and EncodeToPNG read the pixel array directly; in Unity,
        /// Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        // Plain own layout: width and height (little-endian int32), then RGBA bytes row by row from the bottom.
        public byte[] EncodeToPNG()
        {
            var b = new byte[8 + pixels.Length * 4];
            BitConverter.TryWriteBytes(new Span<byte>(b, 0, 4), width);
            BitConverter.TryWriteBytes(new Span<byte>(b, 4, 4), height);
            for (int i = 0; i < pixels.Length; i++) { b[8 + i * 4] = pixels[i].r; b[9 + i * 4] = pixels[i].g; b[10 + i * 4] = pixels[i].b; b[11 + i * 4] = pixels[i].a; }
            return b;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public Rect textureRect;
    }

    public sealed class Font : Object { }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f;
        public bool orthographic;
        public Rect rect = new Rect(0, 0, 1, 1);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        /// <summary>
        /// Draws nothing, unlike Unity, where Render draws the camera's view once into its target.
        /// </summary>
        public void Render() { }

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
        // Pixel size of the camera's part of the screen.
        float W => Screen.width * rect.width;
        float H => Screen.height * rect.height;
        // Half the view height at distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Screen point (pixels, z = distance in front of the camera) to world, and back.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            float nx = (p.x - rect.x * Screen.width) / W * 2 - 1, ny = (p.y - rect.y * Screen.height) / H * 2 - 1;
            return transform.position + transform.rotation * new Vector3(nx * h * W / H, ny * h, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z);
            if (h == 0) return new Vector3(rect.x * Screen.width + W / 2, rect.y * Screen.height + H / 2, l.z);
            return new Vector3(rect.x * Screen.width + (l.x / (h * W / H) + 1) / 2 * W, rect.y * Screen.height + (l.y / h + 1) / 2 * H, l.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
    }

    public class Renderer : Component
    {
        Material _material, _shared;
        public bool enabled = true;
        public Material sharedMaterial { get => _material ?? _shared; set { _shared = value; _material = null; } }
        // Reading material gives this renderer its own copy of the shared one, as the engine does.
        public Material material
        {
            get { if (_material == null) { _material = _shared != null ? new Material(_shared) : new Material((Shader)null) { name = "Default-Material" }; _material.name += " (Instance)"; } return _material; }
            set => sharedMaterial = value;
        }
        /// <summary>
        /// Only one material is kept: the getter returns a one-element array and the setter keeps
        /// only the first entry, whereas Unity holds one material per submesh and returns all of
        /// them.
        /// </summary>
        public Material[] materials { get => new[] { material }; set { material = value != null && value.Length > 0 ? value[0] : null; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones;
    }
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth = 1, endWidth = 1;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 p) => positions[index] = p;
        public void SetPositions(Vector3[] p) { for (int i = 0; i < Math.Min(p.Length, positions.Length); i++) positions[i] = p[i]; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Returns the shared mesh itself, creating a blank one if none is set, so changes reach
        /// every filter that shares it; Unity's mesh getter gives this filter its own copy of a
        /// shared mesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public struct BoneWeight
    {
        public int boneIndex0;
        public float weight0;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];
        // Each vertex normal is the normalized sum of the face normals of its triangles.
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public sealed class Projector : Behaviour
    {
        public float aspectRatio = 1;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        Vector3 shapeScale = Vector3.one;
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { isPlaying = false; }
        public ShapeModule shape => new ShapeModule(this);
        // A module is a view on its particle system: what is set on it is kept by the system.
        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
        }
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount = 1, antiAliasing;
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null = 4, OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17 }
}
