// Stand-in for Unity's audio (Unity engine): an AudioSource keeps its clip, volume, loop and whether it is
// playing (a clip that does not loop stops after its length); an AudioClip is a blank placeholder with a name and
// a length. Nothing is heard.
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

        private bool playing;
        private float startedAt;

        /// <summary>Playing until Stop or Pause, or until a clip that does not loop has played its length.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
        }

        private void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
