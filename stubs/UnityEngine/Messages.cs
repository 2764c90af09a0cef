// Part of the stand-in for Unity's engine (not available here): calls the methods Unity finds by
// name (Awake, Update, OnClick, SendMessage, Invoke...), private or public, on the most derived
// declaration only, with one argument or none (a method with fewer parameters than the message
// still receives it). Exceptions are logged and do not stop the caller, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Cache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo Find(Type type, string name) { return Find(type, name, false); }

        // The most derived instance method of that name taking at most one parameter (with an
        // argument to pass, the one-parameter overload is preferred, else the parameterless one).
        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            MethodInfo found;
            if (s_Cache.TryGetValue((type, name, withArgument), out found)) return found;
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    else if (n == 1 && one == null) one = m;
                }
                found = withArgument ? (one ?? zero) : (zero ?? one);
            }
            s_Cache[(type, name, withArgument)] = found;
            return found;
        }

        static object[] Arguments(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type pt = ps[0].ParameterType;
            if (value == null)
                return new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
            if (pt.IsInstanceOfType(value)) return new object[] { value };
            try { return new object[] { Convert.ChangeType(value, pt) }; }
            catch (Exception) { return new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null }; }
        }

        internal static object Call(object target, MethodInfo m, object value)
        {
            try
            {
                return m.Invoke(target, Arguments(m, value));
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // A lifecycle message (Awake, Start, Update...) to one object, if its class declares it.
        internal static void CallLifecycle(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m != null) Call(target, m, null);
        }

        // SendMessage: every live component of the object that has the method receives it.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                MethodInfo m = Find(c.GetType(), name, value != null);
                if (m == null) continue;
                received = true;
                Call(c, m, value);
            }
            return received;
        }

        // Invoke: a method by name on one component.
        internal static bool CallByName(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, value != null);
            if (m == null) return false;
            Call(target, m, value);
            return true;
        }

        internal static IEnumerator CallForEnumerator(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            return Call(target, m, value) as IEnumerator;
        }
    }
}
