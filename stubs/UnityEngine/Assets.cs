// Stand-in for UnityEngine.TextAsset, Material, Shader, Sprite, Texture, Texture2D and Mesh (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>The text of a data file in Resources.</summary>
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.m_Text = text;
        }

        public string text
        {
            get { return this.m_Text; }
        }
    }

    /// <summary>A shader; only its name.</summary>
    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    /// <summary>A material; keeps its colour.</summary>
    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Shader shader)
        {
        }

        public Material(Material source)
        {
            this.color = source.color;
        }

        public Color color { get; set; } = Color.white;

        public Shader shader { get; set; }
    }

    /// <summary>An image asset.</summary>
    public class Texture : Object
    {
    }

    /// <summary>A 2D texture; no pixels.</summary>
    public class Texture2D : Texture
    {
    }

    /// <summary>A UI image asset.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }

    /// <summary>Mesh data; keeps what is set.</summary>
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public Vector3[] normals { get; set; } = new Vector3[0];

        public void Clear()
        {
            this.vertices = new Vector3[0];
            this.triangles = new int[0];
            this.uv = new Vector2[0];
            this.normals = new Vector3[0];
        }

        public void RecalculateNormals()
        {
        }
    }
}
