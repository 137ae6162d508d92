// Stand-in for the Unity engine (not rebuilt): AudioSource keeping its clip and settings and whether it plays (no sound here).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Sound data is not in the project: a clip lasts one second unless set.
        public float length = 1f;
        public AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public bool loop;
        public bool mute;
        bool m_Playing;
        float m_Time, m_Synced;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = value; } }
        public bool isPlaying { get { Sync(); return m_Playing; } }

        // Sound runs on real time: the time scale does not slow it.
        void Sync()
        {
            float now = Time.unscaledTime;
            if (m_Playing && isActiveAndEnabled)
            {
                m_Time += now - m_Synced;
                float len = m_Clip != null ? m_Clip.length : 0;
                if (loop && len > 0) m_Time %= len;
                else if (m_Time >= len) { m_Playing = false; m_Time = 0; }
            }
            m_Synced = now;
        }

        public void Play() { Sync(); if (m_Clip == null || !isActiveAndEnabled) return; m_Playing = true; m_Time = 0; }
        public void Stop() { Sync(); m_Playing = false; m_Time = 0; }
        public void Pause() { Sync(); m_Playing = false; }
        void OnDisable() => Stop();
    }
}
