// Stand-in for Unity's UnityEngine.Object (engine not available here): the base of every engine
// object. A destroyed object compares equal to null ("fake null"), as in Unity; Instantiate,
// Destroy, DestroyImmediate and DontDestroyOnLoad work on the stand-in's object model.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        internal readonly int m_InstanceID = ++s_NextInstanceId;
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        string m_Name;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name ?? string.Empty; }
        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID() { return m_InstanceID; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            Object o = other as Object;
            if ((object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, false, default(Vector3), default(Quaternion));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, false, default(Vector3), default(Quaternion));
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            // Unity accepts only a root object, or a component on one, and warns otherwise. This
            // stub instead marks the root above any child, which keeps that child's whole
            // hierarchy.
            if ((object)go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in PlayerLoop.FindObjects(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }
}
