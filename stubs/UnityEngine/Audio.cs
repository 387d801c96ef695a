// Stand-in for the Unity engine (UnityEngine): audio types; they hold their state and play no sound.
namespace UnityEngine
{
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public AudioVelocityUpdateMode velocityUpdateMode;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
}
