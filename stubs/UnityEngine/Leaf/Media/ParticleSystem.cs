// Stand-in for the Unity engine (not rebuilt): ParticleSystem that knows whether it plays and has live particles (nothing is emitted or drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] float m_StartLifetime = 5f;
        [SerializeField] bool m_Loop = true;
        public bool playOnAwake = true;
        bool m_Playing;
        float m_Time, m_Synced, m_StoppedAt = float.NegativeInfinity;

        public bool loop { get => m_Loop; set { Sync(); m_Loop = value; } }
        public bool isPlaying { get { Sync(); return m_Playing; } }

        void Sync()
        {
            float now = Time.time;
            if (m_Playing)
            {
                m_Time += now - m_Synced;
                if (m_Loop) { if (m_Duration > 0) m_Time %= m_Duration; }
                else if (m_Time >= m_Duration) { m_Playing = false; m_StoppedAt = now - (m_Time - m_Duration); m_Time = m_Duration; }
            }
            m_Synced = now;
        }

        // The engine starts a system with playOnAwake each time its object becomes active, and clears it when it goes inactive.
        void OnEnable() { if (playOnAwake) Play(false); }
        void OnDisable() { Sync(); m_Playing = false; m_Time = 0; m_StoppedAt = float.NegativeInfinity; }

        ParticleSystem[] Targets(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (var p in Targets(withChildren)) { p.Sync(); if (!p.m_Playing) { p.m_Playing = true; if (p.m_Time >= p.m_Duration) p.m_Time = 0; } }
        }
        public void Stop() => Stop(true);
        // Emission stops at once; the particles out live on for their lifetime.
        public void Stop(bool withChildren)
        {
            foreach (var p in Targets(withChildren)) { p.Sync(); if (p.m_Playing) p.m_StoppedAt = Time.time; p.m_Playing = false; p.m_Time = 0; }
        }
        // Moves the system to t seconds and leaves it paused there.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (var p in Targets(withChildren)) { p.Sync(); p.m_Playing = false; p.m_Time = (restart ? 0 : p.m_Time) + t; }
        }
        public bool IsAlive(bool withChildren = true)
        {
            foreach (var p in Targets(withChildren)) { p.Sync(); if (p.m_Playing || Time.time - p.m_StoppedAt < p.m_StartLifetime) return true; }
            return false;
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
