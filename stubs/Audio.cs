// Stand-in for the Unity engine: AudioClip and AudioSource (silent; they only keep track of what would play).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get { return playing && clip != null && (loop || EngineLoop.time - startedAt < clip.length); } }

        public void Play()
        {
            playing = clip != null;
            startedAt = EngineLoop.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }
}
