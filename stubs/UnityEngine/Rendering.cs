// Stand-in for UnityEngine rendering: renderers, materials, shaders, textures, sprites and lights; plain holders, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material m_Material;

        // A renderer without a material gets an empty one on first use, so colour writes have a target.
        public Material material
        {
            // Unity's getter gives this renderer its own copy of a shared material on first
            // access; this stub hands back the stored material itself, so writes reach every
            // renderer that shares it.
            get
            {
                if (m_Material == null)
                    m_Material = new Material((Shader)null);
                return m_Material;
            }
            set => m_Material = value;
        }

        public Bounds bounds { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Length)
                m_Positions[index] = position;
        }

        // Like Unity, fills at most positionCount points.
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }
    }

    public class Material : Object
    {
        Dictionary<int, object> m_Props = new Dictionary<int, object>();

        /// <summary>
        /// The shader argument is ignored here; Unity's Material keeps it and exposes it through
        /// its shader property.
        /// </summary>
        public Material(Shader shader) { }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Color GetColor(string name) => Get(name, Color.white);
        public void SetColor(string name, Color value) { Set(Shader.PropertyToID(name), value); }
        public float GetFloat(string name) => Get(name, 0f);
        public void SetFloat(string name, float value) { Set(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { Set(nameID, value); }
        public Vector2 mainTextureOffset { get => Get("_MainTex_Offset", new Vector2(0f, 0f)); set => SetTextureOffset("_MainTex", value); }
        public void SetTextureOffset(string name, Vector2 value) { Set(Shader.PropertyToID(name + "_Offset"), value); }

        T Get<T>(string name, T fallback)
        {
            object v;
            return m_Props != null && m_Props.TryGetValue(Shader.PropertyToID(name), out v) && v is T t ? t : fallback;
        }

        void Set(int id, object value)
        {
            if (m_Props == null)
                m_Props = new Dictionary<int, object>();
            m_Props[id] = value;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        // Every shader name resolves; the shader itself holds nothing.
        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id))
                s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
    }

    public sealed class Texture2D : Object
    {
        byte[] m_Data;

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
        public TextureWrapMode wrapMode { get; set; }
        public float mipMapBias { get; set; }

        // RGBA32: four bytes a pixel.
        public Texture2D(int width, int height) { m_Data = new byte[Math.Max(0, width * height * 4)]; }

        /// <summary>
        /// Only the base level is held here, while Unity's Texture2D(width, height) gets a full
        /// mipmap chain, so its raw data is longer than width * height * 4.
        /// </summary>
        public byte[] GetRawTextureData() => (byte[])m_Data.Clone();
        public void LoadRawTextureData(byte[] data) { m_Data = (byte[])data.Clone(); }
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
    }

    public enum CameraType
    {
        Game = 1,
        SceneView = 2
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public float shadowBias { get; set; } = 0.05f;
        public float shadowNormalBias { get; set; } = 0.4f;
        public float shadowNearPlane { get; set; } = 0.2f;
        public Rendering.LightShadowResolution shadowResolution { get; set; } = Rendering.LightShadowResolution.FromQualitySettings;
    }

    public enum LightType
    {
        Directional = 1,
        Point = 2
    }

    public enum LightShadows
    {
        Soft = 2
    }
}
