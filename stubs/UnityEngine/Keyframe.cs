// Stand-in for UnityEngine.Keyframe (engine; only named as a generic argument in the game).
namespace UnityEngine
{
    /// <summary>
    /// One key of an animation curve; the game only names the type.
    /// </summary>
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }
}
