// Stand-in for the engine's audio: AudioClip and AudioSource keep play state only; nothing is heard, and the blank
// clips last 0 s.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing;

        public void Play() { playing = !ReferenceEquals(clip, null); }
        public void Pause() { playing = false; }
        public void UnPause() { playing = !ReferenceEquals(clip, null); }
    }
}
