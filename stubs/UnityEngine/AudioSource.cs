// Stand-in for Unity's AudioSource: no sound; Play and PlayClipAtPoint log the clip and volume.
// A looping source plays until Stop; a one-shot ends on the next frame (placeholder clips are blank).
using System.Globalization;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private float mVolume = 1f;

        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        /// <summary>Clamped to 0..1 as in Unity.</summary>
        public float volume
        {
            get { return mVolume; }
            set { mVolume = Mathf.Clamp(value, 0f, 1f); }
        }

        public void Play()
        {
            if (clip == null)
                return;
            isPlaying = true;
            Debug.Log("AudioSource.Play " + clip.name + " volume " + mVolume.ToString(CultureInfo.InvariantCulture) + (loop ? " loop" : ""));
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Debug.Log("AudioSource.PlayClipAtPoint " + (clip == null ? "null" : clip.name) + " volume " + volume.ToString(CultureInfo.InvariantCulture));
        }

        internal override void EngineEnable()
        {
            if (playOnAwake)
                Play();
        }

        // A source that is switched off stops.
        internal override void EngineDisable()
        {
            isPlaying = false;
        }

        internal override void EngineTick(float dt)
        {
            if (isPlaying && !loop)
                isPlaying = false;
        }
    }
}
