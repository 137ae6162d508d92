// Stand-in for the Unity engine (not rebuilt): legacy Animation with clips by name, states whose time runs on Time.time, playing or not.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        // Clip data is not in the project: a clip lasts one second unless set.
        public float length = 1f;
        public AnimationClip() { }
    }

    [System.Serializable] // so that Instantiate gives the copy states of its own
    public class AnimationState
    {
        readonly Animation m_Owner;
        float m_Time, m_Synced;
        bool m_Playing;
        internal AnimationState(Animation owner, AnimationClip clip) { m_Owner = owner; this.clip = clip; }

        public AnimationClip clip { get; }
        public float length => clip.length;
        public float speed = 1f;
        internal bool playing { get { Sync(); return m_Playing; } }
        public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = value; } }
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }

        internal void Sync()
        {
            float now = Time.time;
            if (m_Playing && m_Owner.isActiveAndEnabled)
            {
                m_Time += (now - m_Synced) * speed;
                // Clips play once (their wrap mode is asset data, not here).
                if (speed >= 0 ? m_Time >= length : m_Time <= 0)
                {
                    m_Playing = false;
                    m_Time = 0;
                }
            }
            m_Synced = now;
        }

        // Playing does not rewind (a time set before Play is where it starts); stopping does.
        internal void Start() { Sync(); m_Playing = true; }
        internal void Halt() { Sync(); m_Playing = false; m_Time = 0; }
    }

    public class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        // The default clip. Without the asset, the first clip the scripts named stands for it, else a blank one named after the object.
        public AnimationClip clip
        {
            get { if (m_Clip == null) foreach (var s in m_States.Values) { m_Clip = s.clip; break; } return m_Clip ??= GetClip(name); }
            set { m_Clip = value; if (value != null) State(value); }
        }

        AnimationState State(AnimationClip c)
        {
            if (!m_States.TryGetValue(c.name, out var s)) m_States[c.name] = s = new AnimationState(this, c);
            return s;
        }

        // Clips are not in the project: an unknown name gets a blank one-second clip, as the asset would have held it.
        public AnimationClip GetClip(string name)
        {
            if (name == null) return null;
            if (m_States.TryGetValue(name, out var s)) return s.clip;
            return State(new AnimationClip { name = name }).clip;
        }

        public AnimationState this[string name] => name == null ? null : State(GetClip(name));

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            if (!isActiveAndEnabled) return false;
            foreach (var kv in m_States) if (kv.Key != animation) kv.Value.Halt();
            this[animation].Start();
            return true;
        }

        public void Stop() { foreach (var s in m_States.Values) s.Halt(); }

        public bool isPlaying { get { foreach (var s in m_States.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) => m_States.TryGetValue(name, out var s) && s.playing;
    }
}
