// Part of the stand-in for Unity's engine (not available here): MonoBehaviour.Invoke and
// InvokeRepeating, calling a method by name after a delay of scaled game time.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Rate;
            public bool Dead;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour target, string method, float delay, float rate)
        {
            s_Entries.Add(new Entry { Target = target, Method = method, Due = Time.time + delay, Rate = rate });
        }

        internal static void Run()
        {
            float now = Time.time + 1e-5f;
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Dead) continue;
                if (e.Target.m_Destroyed) { e.Dead = true; continue; }
                if (e.Due > now) continue;
                if (e.Rate > 0f) e.Due += e.Rate;
                else e.Dead = true;
                if (!Messages.CallByName(e.Target, e.Method, null))
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
            }
            s_Entries.RemoveAll(e => e.Dead);
        }
    }
}
