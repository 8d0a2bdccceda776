// Stand-in for Unity's UnityEngine.AudioSource and AudioClip (engine not available here): keeps the playing state; makes no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }

        // Every placeholder clip lasts one second.
        public float length => 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;

        private bool m_playing;
        private float m_oneShotUntil = float.NegativeInfinity;

        // Play lasts until Stop or Pause; a one-shot plays for its clip's length.
        public bool isPlaying => m_playing || Time.time < m_oneShotUntil;

        public void Play() => m_playing = true;
        public void Stop() { m_playing = false; m_oneShotUntil = float.NegativeInfinity; }
        public void Pause() => m_playing = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            float end = Time.time + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
            if (end > m_oneShotUntil) m_oneShotUntil = end;
        }
    }
}
