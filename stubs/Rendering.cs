// Stand-in for the Unity engine's rendering objects (textures, sprites, materials, meshes,
// particles, terrain) and the URP post-processing volume. Nothing is drawn; what is set is kept
// so it can be read back, and CombineMeshes really joins the transformed vertices. Plain
// re-implementation; not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material(string name) { this.name = name; }
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public void CombineMeshes(CombineInstance[] combine)
            => vertices = combine.Where(c => c.mesh != null).SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint3x4(v))).ToArray();
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class MeshRenderer : Component { }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public sealed class TerrainData : Object
    {
        float[,,] maps = new float[1, 1, 1];
        public Vector3 size = new Vector3(1, 1, 1);
        public int alphamapWidth => maps.GetLength(1);
        public int alphamapHeight => maps.GetLength(0);
        public int alphamapLayers => maps.GetLength(2);

        /// <summary>Layer weights indexed [y, x, layer].</summary>
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            if (x != 0 || y != 0) throw new System.ArgumentException("the stand-in keeps one whole alphamap");
            maps = (float[,,])map.Clone();
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var result = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        result[j, i, l] = maps[Mathf.Clamp(y + j, 0, alphamapHeight - 1), Mathf.Clamp(x + i, 0, alphamapWidth - 1), l];
            return result;
        }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData;
        /// <summary>The first enabled terrain of the loaded scene.</summary>
        public static Terrain activeTerrain => Engine.Find(typeof(Terrain), false).Cast<Terrain>().FirstOrDefault(t => t.enabled);
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
        public virtual bool IsActive() => active;
    }

    public class VolumeParameter<T>
    {
        public bool overrideState;
        T m_Value;
        public VolumeParameter(T value) { m_Value = value; }
        public T value { get => m_Value; set => m_Value = value; }
        public void Override(T x)
        {
            overrideState = true;
            m_Value = x;
        }
    }

    public class Vector4Parameter : VolumeParameter<Vector4>
    {
        public Vector4Parameter(Vector4 value) : base(value) { }
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();
        public T Add<T>() where T : VolumeComponent
        {
            T c = ScriptableObject.CreateInstance<T>();
            components.Add(c);
            return c;
        }
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class LiftGammaGain : VolumeComponent
    {
        public Vector4Parameter gamma = new Vector4Parameter(new Vector4(1, 1, 1, 0));
        public override bool IsActive() => active && gamma.overrideState;
    }
}
