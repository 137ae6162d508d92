// Stand-in for the Unity engine (not rebuilt): runs coroutines once a frame, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();
        internal static bool s_InEndOfFrame;

        public static void Clear() => s_All.Clear();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                var e = co.m_Stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, co.m_Owner); Finish(co); return; }
                if (co.m_Done) return;
                if (!moved) { co.m_Stack.Pop(); continue; }
                var cur = e.Current;
                switch (cur)
                {
                    case WaitForSeconds ws: co.m_ResumeTime = Time.time + ws.m_Seconds; Wait(co, ws); return;
                    case WaitForEndOfFrame _: Wait(co, cur); return;
                    case Coroutine c when !c.m_Done: Wait(co, c); return;
                    case Coroutine _: continue;
                    case AsyncOperation op when !op.isDone: Wait(co, op); return;
                    case AsyncOperation _: continue;
                    case IEnumerator nested: co.m_Stack.Push(nested); continue;
                    // Null and any other value not matched above resume after Update on a later
                    // frame, as in Unity, but this switch has no case for WaitForFixedUpdate,
                    // which Unity resumes after the physics step.
                    default: Wait(co, null); return;
                }
            }
        }

        static void Wait(Coroutine co, object what)
        {
            co.m_Wait = what;
            co.m_WaitFrame = what is WaitForEndOfFrame && (!World.InStep || s_InEndOfFrame) ? Time.frameCount + 1 : Time.frameCount;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _: return Time.frameCount >= co.m_WaitFrame;
                case WaitForSeconds _: return Time.frameCount > co.m_WaitFrame && Time.time >= co.m_ResumeTime - 1e-5f;
                case Coroutine c: return c.m_Done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > co.m_WaitFrame;
            }
        }

        public static void Tick(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            foreach (var co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                if (Object.IsNull(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if ((co.m_Wait is WaitForEndOfFrame) != endOfFrame || !Ready(co)) continue;
                Advance(co);
            }
            s_InEndOfFrame = false;
        }

        static void Finish(Coroutine co) { co.m_Done = true; s_All.Remove(co); }

        public static void Stop(Coroutine routine) { if (routine != null && !routine.m_Done) Finish(routine); }
        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        { foreach (var co in s_All.ToArray()) if (co.m_Owner == (object)owner && co.m_Routine == routine) Finish(co); }
        public static void StopAll(MonoBehaviour owner)
        { foreach (var co in s_All.ToArray()) if (co.m_Owner == (object)owner) Finish(co); }
        public static void StopAll(GameObject go)
        { foreach (var co in s_All.ToArray()) if (co.m_Owner.m_GameObject == (object)go) Finish(co); }
    }

}
