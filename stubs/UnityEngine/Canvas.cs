// Stand-in for UnityEngine.Canvas (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>Marks the root of a UI; draws nothing. The player's `screen` starts from it.</summary>
    public sealed class Canvas : Behaviour
    {
    }
}
