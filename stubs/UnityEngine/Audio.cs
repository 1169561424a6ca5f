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

    /// <summary>Plays no sound; keeps what is set and whether a clip was started.</summary>
    public sealed class AudioSource : AudioBehaviour
    {
        private bool playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
