// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here): keeps the play state over simulated time and draws nothing. A Behaviour here (a Component in Unity) so that activation restarts it, as playOnAwake does.
namespace UnityEngine
{
    public class ParticleSystem : Behaviour
    {
        // Unity's defaults: 5 seconds, looping, starts when activated.
        private float m_duration = 5f;
        private bool m_loop = true;
        private bool m_playOnAwake = true;

        private bool m_playing, m_paused;
        private float m_startTime;   // Time.time when playback (re)started, moved on by pauses
        private float m_simulated;   // extra time added by Simulate

        public struct MainModule
        {
            private readonly ParticleSystem m_system;
            internal MainModule(ParticleSystem system) { m_system = system; }
            public float duration { get => m_system.m_duration; set => m_system.m_duration = value; }
            public bool loop { get => m_system.m_loop; set => m_system.m_loop = value; }
            public bool playOnAwake { get => m_system.m_playOnAwake; set => m_system.m_playOnAwake = value; }
        }

        public MainModule main => new MainModule(this);

        public float time => !m_playing ? 0f : (m_paused ? m_startTime : Time.time - m_startTime) + m_simulated;

        // Playing until Stop, or until the duration has passed for a system that does not loop.
        public bool isPlaying => m_playing && !m_paused && (m_loop || time < m_duration);
        public bool isPaused => m_playing && m_paused;
        public bool isStopped => !isPlaying && !isPaused;

        public void Play(bool withChildren = true)
        {
            if (withChildren) foreach (ParticleSystem child in Children()) child.Play(false);
            if (m_playing && m_paused) { m_startTime = Time.time - m_startTime; m_paused = false; return; }
            if (isPlaying) return;
            m_playing = true; m_paused = false; m_startTime = Time.time; m_simulated = 0f;
        }

        public void Stop(bool withChildren = true)
        {
            if (withChildren) foreach (ParticleSystem child in Children()) child.Stop(false);
            m_playing = m_paused = false;
        }

        public void Pause(bool withChildren = true)
        {
            if (withChildren) foreach (ParticleSystem child in Children()) child.Pause(false);
            if (m_playing && !m_paused) { m_startTime = Time.time - m_startTime; m_paused = true; }
        }

        public void Clear(bool withChildren = true)
        {
            if (withChildren) foreach (ParticleSystem child in Children()) child.Clear(false);
        }

        // Moves the effect on by t seconds (from the start when restart is set); it keeps playing.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            if (withChildren) foreach (ParticleSystem child in Children()) child.Simulate(t, false, restart);
            if (restart || !m_playing) { m_playing = true; m_paused = false; m_startTime = Time.time; m_simulated = 0f; }
            m_simulated += t;
        }

        private System.Collections.Generic.IEnumerable<ParticleSystem> Children()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                if (ps != this) yield return ps;
        }

        private void OnEnable() { if (m_playOnAwake) { m_playing = false; Play(false); } }
        private void OnDisable() => Stop(false);
    }
}
