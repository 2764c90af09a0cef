// Stand-in for Unity's UnityEngine.Coroutine (engine not available here), and the coroutine
// scheduler behind MonoBehaviour.StartCoroutine: a routine runs up to its first yield at once,
// then resumes by what it yielded: null (next frame), WaitForSeconds (scaled time),
// WaitForFixedUpdate, WaitForEndOfFrame, another Coroutine or IEnumerator (when that one ends),
// AsyncOperation (when done) or an IYieldWait such as WWW (while keepWaiting). A coroutine ends
// with its host's deactivation or destruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Implemented by yielded objects that make a coroutine wait while keepWaiting is true (WWW).
    internal interface IYieldWait
    {
        bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Next, Seconds, Fixed, EndOfFrame, Child, Async, Custom }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Wait m_Wait;
        internal object m_WaitObject;
        internal int m_YieldFrame;
        internal int m_YieldTick;
        internal float m_Until;
        internal List<Coroutine> m_Waiters;

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();
        static int s_Tick;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (owner.m_Destroyed || (object)owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_All.Add(c);
            Step(c);
            return c;
        }

        static bool OwnerGone(Coroutine c)
        {
            return c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy;
        }

        static void Step(Coroutine c)
        {
            if (c.m_Done) return;
            if (OwnerGone(c)) { c.m_Done = true; return; }
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.m_Done) return;
            if (!more)
            {
                c.m_Done = true;
                if (c.m_Waiters != null)
                    foreach (Coroutine w in c.m_Waiters.ToArray()) Step(w);
                return;
            }
            object y = c.m_Routine.Current;
            c.m_YieldFrame = Time.frameCount;
            c.m_YieldTick = s_Tick;
            c.m_WaitObject = y;
            if (y == null) c.m_Wait = Coroutine.Wait.Next;
            else if (y is WaitForSeconds)
            {
                c.m_Wait = Coroutine.Wait.Seconds;
                c.m_Until = Time.time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForFixedUpdate) c.m_Wait = Coroutine.Wait.Fixed;
            else if (y is WaitForEndOfFrame) c.m_Wait = Coroutine.Wait.EndOfFrame;
            else if (y is Coroutine) WaitFor(c, (Coroutine)y);
            else if (y is IEnumerator) WaitFor(c, Start(c.m_Owner, (IEnumerator)y, null));
            else if (y is AsyncOperation) c.m_Wait = Coroutine.Wait.Async;
            else if (y is IYieldWait) c.m_Wait = Coroutine.Wait.Custom;
            else c.m_Wait = Coroutine.Wait.Next;
        }

        static void WaitFor(Coroutine c, Coroutine child)
        {
            if ((object)child == null || child.m_Done)
            {
                c.m_Wait = Coroutine.Wait.Next;
                return;
            }
            c.m_Wait = Coroutine.Wait.Child;
            if (child.m_Waiters == null) child.m_Waiters = new List<Coroutine>();
            child.m_Waiters.Add(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.m_Wait)
            {
                case Coroutine.Wait.Next:
                    return Time.frameCount > c.m_YieldFrame;
                case Coroutine.Wait.Seconds:
                    return Time.frameCount > c.m_YieldFrame && Time.time + 1e-5f >= c.m_Until;
                case Coroutine.Wait.Async:
                    return ((AsyncOperation)c.m_WaitObject).isDone;
                case Coroutine.Wait.Custom:
                    try { return !((IYieldWait)c.m_WaitObject).keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); return true; }
                default:
                    return false;
            }
        }

        static void Resume(Coroutine.Wait kind, bool byCondition)
        {
            s_Tick++;
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done) continue;
                if (byCondition)
                {
                    if (c.m_Wait == Coroutine.Wait.Fixed || c.m_Wait == Coroutine.Wait.EndOfFrame || c.m_Wait == Coroutine.Wait.Child) continue;
                    if (!Ready(c)) continue;
                }
                else if (c.m_Wait != kind || c.m_YieldTick >= s_Tick) continue;
                Step(c);
            }
        }

        internal static void ResumeFixed() { Resume(Coroutine.Wait.Fixed, false); }

        internal static void ResumeUpdate() { Resume(Coroutine.Wait.Next, true); }

        internal static void ResumeEndOfFrame() { Resume(Coroutine.Wait.EndOfFrame, false); }

        // True while a coroutine waits on something outside the game (a download: WWW).
        internal static bool WaitingOnOutside()
        {
            foreach (Coroutine c in s_All)
                if (!c.m_Done && c.m_Wait == Coroutine.Wait.Custom) return true;
            return false;
        }

        internal static void Compact() { s_All.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed); }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_All)
                if ((object)c.m_Owner == owner && c.m_MethodName == methodName && methodName != null) c.m_Done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_All)
                if ((object)c.m_Owner == owner) c.m_Done = true;
        }
    }
}
