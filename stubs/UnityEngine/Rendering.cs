// Stand-in for the Unity engine (UnityEngine): renderers, meshes, materials and textures. Nothing is
// drawn: these hold what the project's code writes, so that a host or a test can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];

        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { m_materials = new[] { value }; }
        }

        /// <summary>Like Unity, hands out this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null) return null;
                if (!sharedMaterial.m_instance)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    sharedMaterial.m_instance = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, Math.Max(0, value)); }
        }

        /// <summary>Unity 5.6's name of positionCount.</summary>
        public int numPositions { get { return positionCount; } set { positionCount = value; } }

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Mesh : Object
    {
        readonly List<int[]> m_triangles = new List<int[]> { new int[0] };

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color32[] colors32 { get; set; } = new Color32[0];

        public int subMeshCount
        {
            get { return m_triangles.Count; }
            set
            {
                while (m_triangles.Count < value) m_triangles.Add(new int[0]);
                if (value < m_triangles.Count) m_triangles.RemoveRange(value, m_triangles.Count - value);
            }
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh < 0 || submesh >= m_triangles.Count)
                throw new ArgumentOutOfRangeException(nameof(submesh));
            foreach (int i in triangles)
                if (i < 0 || i >= vertices.Length)
                    throw new ArgumentOutOfRangeException(nameof(triangles), "index " + i + " is out of the vertices");
            m_triangles[submesh] = (int[])triangles.Clone();
        }

        public int[] GetTriangles(int submesh) { return (int[])m_triangles[submesh].Clone(); }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            colors32 = new Color32[0];
            m_triangles.Clear();
            m_triangles.Add(new int[0]);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, never null; Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }

        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        /// <summary>One id per property name.</summary>
        public static int PropertyToID(string name)
        {
            if (!s_ids.TryGetValue(name, out int id))
                s_ids[name] = id = s_ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        internal bool m_instance;

        public Material(Shader shader) { this.shader = shader; }

        /// <summary>
        /// Copies only the shader, main texture, render queue and name; Unity's copy constructor
        /// copies every property of the source material.
        /// </summary>
        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            name = source.name;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = -1;

        /// <summary>
        /// Binds nothing and always returns true; Unity activates the pass for the next draw.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
    }

    public class Texture2D : Texture
    {
        Color32[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// The format and mip chain arguments are ignored here; pixels are always stored as
        /// Color32.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color32[width * height];
        }

        /// <summary>Pixels row by row from the bottom row (y = 0), as Unity orders them.</summary>
        public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != m_pixels.Length)
                throw new ArgumentException("SetPixels32 needs " + m_pixels.Length + " pixels");
            m_pixels = (Color32[])colors.Clone();
        }

        public void SetPixel(int x, int y, Color color) { m_pixels[y * width + x] = color; }

        /// <summary>
        /// Empty here, since pixels are never uploaded; in Unity this sends pending pixel changes
        /// to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public static class LayerMask
    {
        static readonly string[] s_builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>The built-in layers; -1 for any other name, as for a layer the project lacks.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_builtin, layerName);
        }
    }

    public class CapsuleCollider : Component
    {
        public float radius { get; set; } = 0.5f;
    }

    /// <summary>Immediate-mode drawing; nothing is drawn.</summary>
    public static class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3,
    }
}

namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3,
        HighQualityObstacleAvoidance = 4,
    }

    /// <summary>A plain agent with no navigation mesh: it keeps its settings, destination and
    /// stopped state, and wants to move straight toward the destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        bool m_hasDestination;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float radius { get; set; } = 0.5f;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public Vector3 destination { get; private set; }
        public bool isStopped { get; set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            m_hasDestination = true;
            return true;
        }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        public Vector3 desiredVelocity
        {
            get
            {
                if (isStopped || !m_hasDestination) return Vector3.zero;
                Vector3 to = destination - transform.localPosition;
                float distance = to.magnitude;
                return distance < 1e-5f ? Vector3.zero : to * (speed / distance);
            }
        }
    }
}
