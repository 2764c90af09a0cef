// Part of the stand-in for Unity's engine (not available here): Object.Instantiate. It copies the
// GameObject hierarchy with its components and their field values, as Unity's serialization
// does: for the game's classes the serialized fields (public or [SerializeField], of types Unity
// serializes), for the engine's and plug-ins' classes every field but [NonSerialized] ones. Lists,
// arrays and serializable class instances are copied; references to objects and components
// inside the copied hierarchy are pointed at their copies, other references are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        sealed class Context
        {
            public readonly Dictionary<Object, Object> Map = new Dictionary<Object, Object>();
            public readonly Dictionary<object, object> Memo = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            public readonly List<KeyValuePair<Component, Component>> Pairs = new List<KeyValuePair<Component, Component>>();
        }

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            Context ctx = new Context();
            if ((object)go == null && (object)comp == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, ctx);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = (object)go != null ? go : comp.gameObject;
            bool building = PlayerLoop.s_BuildingTemplate;
            PlayerLoop.s_BuildingTemplate = false;
            GameObject clone;
            try
            {
                clone = CopyTree(src, null, ctx);
            }
            finally
            {
                PlayerLoop.s_BuildingTemplate = building;
            }
            clone.name = src.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in ctx.Pairs) CopyFields(p.Key, p.Value, ctx);
            if (place)
            {
                clone.m_Transform.position = position;
                clone.m_Transform.rotation = rotation;
            }
            if (clone.m_ActiveSelf) PlayerLoop.Activate(clone);
            return (object)go != null ? clone : ctx.Map[comp];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Context ctx)
        {
            GameObject g = new GameObject(src.name, true);
            g.tag = src.tag;
            g.layer = src.layer;
            g.m_ActiveSelf = src.m_ActiveSelf;
            ctx.Map[src] = g;
            ctx.Map[src.m_Transform] = g.m_Transform;
            g.m_Transform.localPosition = src.m_Transform.localPosition;
            g.m_Transform.localRotation = src.m_Transform.localRotation;
            g.m_Transform.localScale = src.m_Transform.localScale;
            if ((object)parent != null)
            {
                g.m_Transform.m_Parent = parent;
                parent.m_Children.Add(g.m_Transform);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy;
                try
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                    continue;
                }
                copy.m_GameObject = g;
                if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                g.m_Components.Add(copy);
                ctx.Map[c] = copy;
                ctx.Pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_Transform.m_Children)
                if (!child.m_GameObject.m_Destroyed) CopyTree(child.m_GameObject, g.m_Transform, ctx);
            return g;
        }

        static bool IsCoreBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(object);
        }

        static void CopyFields(object src, object dst, Context ctx)
        {
            for (Type t = src.GetType(); t != null && !IsCoreBase(t); t = t.BaseType)
            {
                bool all = TypeFinder.IsEngineOrPlugin(t.Assembly);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!all && !IsSerializedField(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), ctx));
                }
            }
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                return !e.IsArray && IsSerializableType(e);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            if (TypeFinder.IsEngineOrPlugin(t.Assembly)) return true;
            return TypeFinder.IsProjectAssembly(t.Assembly) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsCloneableClass(Type t)
        {
            if (TypeFinder.IsProjectAssembly(t.Assembly)) return true;
            return t.IsGenericType && t.Namespace == "System.Collections.Generic";
        }

        static object CopyValue(object v, Context ctx)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Type) return v;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object mapped;
                return ctx.Map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Delegate d = v as Delegate;
            if (d != null)
            {
                Object target = d.Target as Object;
                Object mapped;
                if ((object)target != null && d.GetInvocationList().Length == 1 && ctx.Map.TryGetValue(target, out mapped))
                    return Delegate.CreateDelegate(t, mapped, d.Method, false) ?? v;
                return v;
            }
            if (t.IsValueType)
            {
                if (!HasReferenceFields(t)) return v;
                object boxed = s_MemberwiseClone.Invoke(v, null);
                CopyAllFields(v, boxed, ctx);
                return boxed;
            }
            object memo;
            // Reaching the same plain object again returns its one copy, so objects shared between
            // fields stay shared in the clone and cycles end. Unity's serializer instead writes
            // such a class value separately at each field, so Unity's clone gets separate copies.
            if (ctx.Memo.TryGetValue(v, out memo)) return memo;
            Array array = v as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                ctx.Memo[v] = copy;
                if (!t.GetElementType().IsPrimitive)
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), ctx), i);
                return copy;
            }
            if (!IsCloneableClass(t)) return v;
            // MemberwiseClone keeps the value's runtime type. Unity's serializer has no
            // polymorphism for plain classes and rebuilds the value as the field's declared type.
            object clone = s_MemberwiseClone.Invoke(v, null);
            ctx.Memo[v] = clone;
            CopyAllFields(v, clone, ctx);
            return clone;
        }

        /// <summary>
        /// Every field of a plain class or struct value is carried over here, including private and
        /// [NonSerialized] ones and delegates. Unity's Instantiate carries only the serialized
        /// fields of such values and leaves the rest at their defaults.
        /// </summary>
        static void CopyAllFields(object src, object dst, Context ctx)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral) continue;
                    Type ft = f.FieldType;
                    if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), ctx));
                }
            }
        }

        static readonly Dictionary<Type, bool> s_HasRefs = new Dictionary<Type, bool>();

        static bool HasReferenceFields(Type t)
        {
            bool r;
            if (s_HasRefs.TryGetValue(t, out r)) return r;
            s_HasRefs[t] = false;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer) continue;
                if (!ft.IsValueType || HasReferenceFields(ft)) { r = true; break; }
            }
            s_HasRefs[t] = r;
            return r;
        }
    }
}
