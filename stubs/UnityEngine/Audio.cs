// Stand-in for UnityEngine.AudioClip, AudioBehaviour and AudioSource (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>A sound asset; no samples.</summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>Base of the audio components.</summary>
    public class AudioBehaviour : Behaviour
    {
    }

    /// <summary>Plays nothing; keeps what is set.</summary>
    public sealed class AudioSource : AudioBehaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return false; }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
