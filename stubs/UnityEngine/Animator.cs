// Stand-in for Unity's UnityEngine.Animator (engine not available here): a Mecanim controller, state only:
// Play(name) records the state now playing; nothing moves. The states a controller holds, with their
// lengths and animation events, are listed by a view or scene in the private "states" member
// ("State:length:Event@time,Event@time" separated by spaces or ';', e.g.
// states=Begin:1.5:OnMoveSmooth@1,OnMoveEnd@1.5). While enabled, the playing state's time advances
// with Time in Update (stopping at its length) and each event is sent to the object's components,
// by name, once its time is reached.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private sealed class State
        {
            internal float length = 1f;
            internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
        }

        private string m_State;
        private float m_Speed = 1f;
        private float m_Time;
        private int m_Fired;
        private Dictionary<string, State> m_States = new Dictionary<string, State>();

        // The view's list of states (see the file comment).
        private string states
        {
            set
            {
                m_States = new Dictionary<string, State>();
                foreach (string entry in (value ?? string.Empty).Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] p = entry.Split(':');
                    State s = new State();
                    if (p.Length > 1) float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s.length);
                    if (p.Length > 2)
                        foreach (string e in p[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            int at = e.IndexOf('@');
                            float time = 0f;
                            if (at >= 0) float.TryParse(e.Substring(at + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out time);
                            s.events.Add(new KeyValuePair<float, string>(time, at >= 0 ? e.Substring(0, at) : e));
                        }
                    s.events.Sort((a, b) => a.Key.CompareTo(b.Key));
                    m_States[p[0]] = s;
                }
            }
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            State s;
            m_Time = m_States.TryGetValue(stateName ?? string.Empty, out s) ? normalizedTime * s.length : 0f;
            m_Fired = 0;
            if (s != null)
                while (m_Fired < s.events.Count && s.events[m_Fired].Key < m_Time) m_Fired++;
        }

        private void Update()
        {
            State s;
            if (m_State == null || !m_States.TryGetValue(m_State, out s)) return;
            m_Time = Mathf.Min(m_Time + Time.deltaTime * m_Speed, s.length);
            string playing = m_State;
            while (m_Fired < s.events.Count && s.events[m_Fired].Key <= m_Time)
            {
                string method = s.events[m_Fired++].Value;
                gameObject.SendMessage(method, null, SendMessageOptions.RequireReceiver);
                // An event may play another state or switch this controller off.
                if (m_State != playing || !enabled) return;
            }
        }
    }
}
