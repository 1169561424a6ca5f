// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter and Rigidbody (engine; written from the game's calls).
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>Draws nothing; keeps what is set.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
    }

    /// <summary>Renders the mesh of the MeshFilter (inert).</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Holds a mesh.</summary>
    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    /// <summary>A physics body; no simulation, keeps what is set.</summary>
    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public Vector3 velocity { get; set; }
    }

    /// <summary>The built-in meshes of CreatePrimitive.</summary>
    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }
}
