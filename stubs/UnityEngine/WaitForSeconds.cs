// Stand-in for UnityEngine.YieldInstruction and WaitForSeconds (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>Base of the coroutine waits (no coroutine is ever started).</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A coroutine wait; inert.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
        }
    }
}
