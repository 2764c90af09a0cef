// Stand-in for Unity's UnityEngine.AndroidJavaObject (engine not available here): a Java object. The
// Java classes the game reaches are C# classes in the assembly "Android" (stubs/Android) named by
// the Java class's full name; calls go to them by reflection: methods by name and argument count.
// A class with no such stand-in does nothing and answers the default value. No other Java behaviour.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal Type m_Type;
        internal object m_Object;

        internal AndroidJavaObject() { }

        internal AndroidJavaObject(object wrapped)
        {
            m_Object = wrapped;
            m_Type = wrapped == null ? null : wrapped.GetType();
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Type = FindClass(className);
            // An unknown class leaves an empty object in this stub, unlike Unity, which throws an
            // AndroidJavaException.
            if (m_Type == null) return;
            object[] a = args ?? new object[0];
            foreach (ConstructorInfo c in m_Type.GetConstructors())
            {
                object[] converted;
                if (!Fit(c.GetParameters(), a, out converted)) continue;
                m_Object = c.Invoke(converted);
                return;
            }
            Debug.LogWarning("AndroidJavaObject: " + className + " has no constructor for " + a.Length + " argument(s)");
        }

        private static Assembly s_Android;
        private static bool s_Loaded;

        internal static Type FindClass(string className)
        {
            if (!s_Loaded)
            {
                s_Loaded = true;
                try { s_Android = Assembly.Load("Android"); }
                catch (Exception) { s_Android = null; }
            }
            if (s_Android == null || className == null) return null;
            return s_Android.GetType(className.Replace('/', '.'), false);
        }

        // The arguments converted to the parameters, when they fit (an AndroidJavaObject stands for its C# object).
        private static bool Fit(ParameterInfo[] ps, object[] args, out object[] converted)
        {
            converted = null;
            if (ps.Length != args.Length) return false;
            object[] c = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                object a = args[i];
                if (a is AndroidJavaObject && !typeof(AndroidJavaObject).IsAssignableFrom(pt)) a = ((AndroidJavaObject)a).m_Object;
                if (a == null)
                {
                    if (pt.IsValueType) return false;
                }
                else if (!pt.IsInstanceOfType(a))
                {
                    if (!(a is IConvertible) || !(pt.IsPrimitive || pt == typeof(string))) return false;
                    try { a = Convert.ChangeType(a, pt); }
                    catch (Exception) { return false; }
                }
                c[i] = a;
            }
            converted = c;
            return true;
        }

        internal static object Invoke(Type type, object target, string methodName, object[] args)
        {
            if (type == null) return null;
            object[] a = args ?? new object[0];
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                if (m.Name != methodName) continue;
                object[] converted;
                if (!Fit(m.GetParameters(), a, out converted)) continue;
                try
                {
                    return m.Invoke(target, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw new AndroidJavaException((e.InnerException ?? e).Message);
                }
            }
            // A method the class lacks only logs a warning and answers null in this stub, unlike
            // Unity, which throws an AndroidJavaException.
            Debug.LogWarning("AndroidJavaObject: " + type.FullName + "." + methodName + " with " + a.Length + " argument(s) is not in the stand-in");
            return null;
        }

        internal static T As<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                if (value == null) return default(T);
                return (T)(object)(value as AndroidJavaObject ?? new AndroidJavaObject(value));
            }
            if (value == null) return default(T);
            if (value is T) return (T)value;
            return (T)Convert.ChangeType(value, typeof(T));
        }

        internal static object GetStaticValue(Type type, string fieldName)
        {
            if (type == null) return null;
            FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f != null) return f.GetValue(null);
            PropertyInfo p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            // A missing static field answers null, so GetStatic gives the type's default, unlike
            // Unity, which throws.
            return p == null ? null : p.GetValue(null);
        }

        public void Call(string methodName, params object[] args)
        {
            if (m_Object != null) Invoke(m_Type, m_Object, methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(m_Type, null, methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return As<ReturnType>(Invoke(m_Type, null, methodName, args));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return As<FieldType>(GetStaticValue(m_Type, fieldName));
        }

        /// <summary>
        /// Dispose releases nothing in this stub, unlike Unity, which frees the reference to the
        /// Java object.
        /// </summary>
        public void Dispose() { }
    }
}
