// Stand-in for the Unity engine (not rebuilt): Animator keeping parameters, the current state (set by Play/CrossFade) and its time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length, m_NormalizedTime;
        public bool IsName(string name) => name == m_Name || name == Animator.FullPath(m_Name);
        public int fullPathHash => Animator.StringToHash(Animator.FullPath(m_Name));
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        // Without the controller asset every state is taken to last this long (seconds).
        public const float DefaultStateLength = 1f;

        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
        string m_State;
        float m_StateTime, m_Synced;

        // A new controller starts from no state; without a controller Play does nothing, as in the engine.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { if (value != m_Controller) { m_Controller = value; m_State = null; m_StateTime = 0; } }
        }

        static uint[] s_Crc;
        // Unity's hash of a state or parameter name: the CRC-32 of its text.
        public static int StringToHash(string name)
        {
            if (s_Crc == null)
            {
                s_Crc = new uint[256];
                for (uint i = 0; i < 256; i++) { uint c = i; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; s_Crc[i] = c; }
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? "")) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)~crc;
        }

        internal static string FullPath(string state) => state == null || state.Contains(".") ? state : "Base Layer." + state;

        void Sync()
        {
            float now = Time.time;
            if (m_State != null && isActiveAndEnabled) m_StateTime += now - m_Synced;
            m_Synced = now;
        }

        public void SetInteger(string name, int value) => m_Ints[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_Ints[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => m_Ints.TryGetValue(id, out var v) ? v : 0;
        public void SetBool(string name, bool value) => m_Bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => m_Bools[id] = value;
        // A trigger stays set until reset (no controller here consumes it).
        public void SetTrigger(string name) => m_Bools[StringToHash(name)] = true;

        // Without a time given, playing the current state again keeps its time; another state starts at 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
            => Enter(stateName, normalizedTime);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
            => Play(stateName, layer, normalizedTime);

        void Enter(string state, float normalizedTime)
        {
            if (m_Controller == null) return;
            Sync();
            string old = m_State;
            if (old != null && old != state) foreach (var b in m_Behaviours.ToArray()) b.OnStateExit(this, Info(), 0);
            m_State = state;
            if (!float.IsNegativeInfinity(normalizedTime)) m_StateTime = normalizedTime * DefaultStateLength;
            else if (old != state) m_StateTime = 0;
            if (old != state) foreach (var b in m_Behaviours.ToArray()) b.OnStateEnter(this, Info(), 0);
        }

        AnimatorStateInfo Info() => new AnimatorStateInfo { m_Name = m_State, m_Length = DefaultStateLength, m_NormalizedTime = m_StateTime / DefaultStateLength };

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Sync(); return Info(); }

        // The behaviours the controller's states carry; one of the asked type is made when there is none yet, as the asset would hold it.
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var found = m_Behaviours.FindAll(b => b is T);
            if (found.Count == 0 && !typeof(T).IsAbstract)
            {
                var made = (T)ScriptableObject.CreateInstance(typeof(T));
                m_Behaviours.Add(made);
                found.Add(made);
            }
            return found.ConvertAll(b => (T)b).ToArray();
        }
    }
}
