// Stand-in for NGUI's EventDelegate (the NGUI plug-in is not available here): a callback kept as a
// target MonoBehaviour and a method name (resolved by reflection, as an editor-set binding is) or as
// a C# delegate; the static helpers manage the List<EventDelegate> event lists of the widgets.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>An argument of a bound method: the widget whose list is running (or its value), as
    /// the editor binding of such a handler would pass.</summary>
    [Serializable]
    public class Parameter
    {
        [NonSerialized] public Type expectedType = typeof(void);

        public Parameter() { }

        /// <summary>
        /// This value ignores any bound object or member: it comes from the sender of the running
        /// list, and falls back to a default or null. NGUI's Parameter instead reads an object and
        /// an optional field or property set on it.
        /// </summary>
        public object value
        {
            get { return FromSender(expectedType); }
        }
    }

    /// <summary>The widget whose event list is being executed.</summary>
    static Component sSender;

    /// <summary>
    /// These private fields carry no SerializeField attribute, so Unity does not serialize them,
    /// and a target, method and arguments chosen in the Inspector are not saved. NGUI's
    /// EventDelegate serializes its target, method name and parameters.
    /// </summary>
    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCachedCallback;
    bool mCached;
    MethodInfo mMethod;
    Parameter[] mParameters;

    public bool oneShot;

    public EventDelegate() { }

    public EventDelegate(Callback call) { Set(call); }

    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    /// <summary>True when there is something to call.</summary>
    public bool isValid
    {
        get
        {
            if (!mCached) Cache();
            return mCachedCallback != null || mMethod != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName));
        }
    }

    void Set(Callback call)
    {
        mCached = true;
        mCachedCallback = call;
        if (call == null) { mTarget = null; mMethodName = null; return; }
        mTarget = call.Target as MonoBehaviour;
        mMethodName = call.Method.Name;
    }

    void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCachedCallback = null;
        mMethod = null;
        mCached = false;
    }

    void Cache()
    {
        mCached = true;
        if (mCachedCallback != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        MethodInfo withArgs = null;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (mi.Name != mMethodName || mi.ReturnType != typeof(void) || mi.IsGenericMethodDefinition) continue;
                if (mi.GetParameters().Length == 0)
                {
                    mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mi);
                    return;
                }
                if (withArgs == null) withArgs = mi;
            }
        }
        if (withArgs != null)
        {
            mMethod = withArgs;
            ParameterInfo[] pis = withArgs.GetParameters();
            Parameter[] ps = new Parameter[pis.Length];
            for (int i = 0; i < pis.Length; ++i)
            {
                ps[i] = mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i] : new Parameter();
                ps[i].expectedType = pis[i].ParameterType;
            }
            mParameters = ps;
            return;
        }
        Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
    }

    static object FromSender(Type expected)
    {
        if (sSender == null || expected == null) return null;
        if (expected.IsInstanceOfType(sSender)) return sSender;
        object v = ReadMember(sSender, "value");
        if (v != null && expected.IsInstanceOfType(v)) return v;
        return expected.IsValueType ? Activator.CreateInstance(expected) : null;
    }

    static object ReadMember(object obj, string name)
    {
        for (Type t = obj.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo f = t.GetField(name, flags);
            if (f != null) return f.GetValue(obj);
            PropertyInfo p = t.GetProperty(name, flags);
            if (p != null && p.GetGetMethod(true) != null) return p.GetValue(obj, null);
        }
        return null;
    }

    /// <summary>Calls the bound method; false if there was nothing to call.</summary>
    public bool Execute()
    {
        if (!mCached) Cache();
        if (mMethod != null)
        {
            if (mTarget == null) return false;
            object[] args = new object[mParameters.Length];
            for (int i = 0; i < args.Length; ++i)
            {
                object v = mParameters[i].value;
                Type et = mParameters[i].expectedType;
                if (v == null && et.IsValueType) v = Activator.CreateInstance(et);
                args[i] = v;
            }
            try { mMethod.Invoke(mTarget, args); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            return true;
        }
        if (mCachedCallback == null) return false;
        // A delegate whose MonoBehaviour target was destroyed is not called.
        if (mCachedCallback.Target is MonoBehaviour && mTarget == null) return false;
        mCachedCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback)
        {
            Callback callback = (Callback)obj;
            if (callback.Equals(mCachedCallback)) return true;
            MonoBehaviour mb = callback.Target as MonoBehaviour;
            return mb != null && mTarget == mb && string.Equals(mMethodName, callback.Method.Name);
        }
        EventDelegate del = obj as EventDelegate;
        if (del != null)
        {
            if (mCachedCallback != null && del.mCachedCallback != null && mCachedCallback.Equals(del.mCachedCallback)) return true;
            return (object)mTarget == (object)del.mTarget && mTarget != null && string.Equals(mMethodName, del.mMethodName);
        }
        return false;
    }

    public override int GetHashCode() { return mMethodName == null ? 0 : mMethodName.GetHashCode(); }

    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
        return mMethodName ?? "[delegate]";
    }

    /// <summary>Runs the list for sender (the widget whose event it is): unset method arguments
    /// take the sender.</summary>
    internal static void Execute(List<EventDelegate> list, Component sender)
    {
        Component before = sSender;
        sSender = sender;
        // NGUI has no overload that takes a sender. Here the sender is restored in finally, so
        // nested list runs each see their own sender, even when a handler throws.
        try { Execute(list); }
        finally { sSender = before; }
    }

    /// <summary>Runs every delegate of the list; one-shot delegates are removed after running.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    /// <summary>Replaces the list's contents with this one callback.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        list.Clear();
        if (callback != null) list.Add(new EventDelegate(callback));
    }

    /// <summary>Appends the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null || callback == null) return null;
        foreach (EventDelegate del in list)
            if (del != null && del.Equals(callback)) return del;
        EventDelegate ed = new EventDelegate(callback);
        ed.oneShot = oneShot;
        list.Add(ed);
        return ed;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate del in list)
            if (del != null && del.Equals(ev)) return;
        EventDelegate copy = new EventDelegate(ev.mTarget, ev.mMethodName);
        copy.mCachedCallback = ev.mCachedCallback;
        copy.mMethod = ev.mMethod;
        copy.mParameters = ev.mParameters;
        copy.mCached = ev.mCached;
        copy.oneShot = oneShot;
        list.Add(copy);
    }
}
