// Stand-in for the Unity engine's audio and Resources, written for this project. The art and sound
// are missing and there is no sound device: Resources.Load returns a blank placeholder named by its
// path, and an AudioSource only keeps its state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public float time;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// The last clip given to PlayOneShot, so the host can report what plays.
        /// </summary>
        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            time = 0f;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            lastOneShot = oneShot;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            AudioClip placeholder = new AudioClip();
            placeholder.name = path;
            return placeholder;
        }
    }
}
