// Stand-in for UnityEngine.Rendering.ShadowCastingMode (engine; written from the game's calls).
namespace UnityEngine.Rendering
{
    /// <summary>How a renderer casts shadows, with Unity's values.</summary>
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}
