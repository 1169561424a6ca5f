// Stand-in for UnityEngine.Touch and UnityEngine.TouchPhase (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>The phases of a touch, in Unity's order.</summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>One finger on the screen (the player makes none).</summary>
    public struct Touch
    {
        public int fingerId { get; set; }

        public TouchPhase phase { get; set; }

        public Vector2 position { get; set; }
    }
}
