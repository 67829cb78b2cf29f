// Stand-in for Unity's audio (Unity engine): an AudioSource keeps its clip, volume, loop and whether it is
// playing; an AudioClip is a blank placeholder with a name and a length. Nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float minDistance = 1f;
        public bool ignoreListenerVolume;

        public bool isPlaying { get; private set; }

        private void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
