// Part of the stand-in for Unity's engine (not available here): builds a view, the plain-text form
// this project gives the prefabs the game loads (the editor's prefab files are not available).
// One object a line, two spaces of indent a level:
//     Name: Type Type(field=value, field=value) -> Method [inactive]
//     field = path
// The objects form a hidden template (never awakened; Instantiate makes live copies). Types are
// found by simple name; values are numbers, true/false, enum names, text, and x,y[,z[,w]] vectors
// or r,g,b[,a] colours; an object-typed value names an object of the view (path or name) or a
// Resources path; a callback field (NGUI's EventDelegate, or a list of them) takes method names,
// bound to the nearest component on or above the object that has the method, as the editor
// would. "-> Method" goes into the object's button onClick list, or else adds a ViewTap.
// "field = path" sets that field of the object's
// components to the view at path. Then each component's null public (or [SerializeField])
// GameObject/Transform/component fields take the descendant named like the field (exact name
// first, then ignoring case), as that type. For the game's own components only, a field with no
// such descendant takes such a component of the object itself, or else, if it is a
// GameObject/Transform or an engine/plug-in type, a blank child of that name made for it; the
// game's own components are never made up. Arrays and lists take children named field0, field1...
// A field of a plain [Serializable] class gets a new instance, as Unity's serializer makes one; its
// fields bind the same way from the descendant named like the field, with no blank children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Build sets PlayerLoop's template-building flag for the length of BuildTemplate and restores
    /// the earlier value even if building throws. BuildTemplate reads the text line by line and
    /// keeps a stack of indent levels, popping every entry at or deeper than the current level, so
    /// the top entry left is the parent. Values that name objects or callbacks are queued rather
    /// than set, as are "field = path" lines, because what they name may come later in the text;
    /// they are resolved only after every line is read. Binding by name runs last and fills only
    /// fields still null or empty, so values given in the text win.
    /// </summary>
    internal static class Views
    {
        sealed class Deferred
        {
            public object Target;
            public MemberInfo Member;
            public string Value;
            public GameObject Owner;
            public int Line;
            public bool Callback;
        }

        sealed class FieldRef
        {
            public GameObject Owner;
            public string Field;
            public string Path;
            public int Line;
        }

        sealed class View
        {
            public string Path;
            public GameObject Root;
            public readonly List<GameObject> Objects = new List<GameObject>();
            public readonly List<Deferred> Deferred = new List<Deferred>();
            public readonly List<FieldRef> FieldRefs = new List<FieldRef>();

            public void Warn(int line, string message)
            {
                Debug.LogWarning("View " + Path + (line > 0 ? " line " + line : string.Empty) + ": " + message);
            }
        }

        internal static GameObject Build(string path, string text)
        {
            bool building = PlayerLoop.s_BuildingTemplate;
            PlayerLoop.s_BuildingTemplate = true;
            try
            {
                return BuildTemplate(path, text);
            }
            finally
            {
                PlayerLoop.s_BuildingTemplate = building;
            }
        }

        static void Attach(GameObject child, GameObject parent)
        {
            child.m_Transform.m_Parent = parent.m_Transform;
            parent.m_Transform.m_Children.Add(child.m_Transform);
        }

        static GameObject BuildTemplate(string path, string text)
        {
            View view = new View { Path = path };
            List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
            string[] lines = text.Replace("\r", string.Empty).Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Replace("\t", "  ").TrimEnd();
                string trimmed = line.TrimStart();
                if (trimmed.Length == 0 || trimmed.StartsWith("#") || trimmed.StartsWith("//")) continue;
                int level = (line.Length - trimmed.Length) / 2;
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= level) stack.RemoveAt(stack.Count - 1);
                GameObject parent = stack.Count > 0 ? stack[stack.Count - 1].Value : null;

                int colon = trimmed.IndexOf(':');
                int equals = trimmed.IndexOf('=');
                int paren = trimmed.IndexOf('(');
                if (equals >= 0 && (colon < 0 || equals < colon) && (paren < 0 || equals < paren))
                {
                    if ((object)parent == null) view.Warn(n + 1, "a field line outside any object");
                    else view.FieldRefs.Add(new FieldRef
                    {
                        Owner = parent,
                        Field = trimmed.Substring(0, equals).Trim(),
                        Path = trimmed.Substring(equals + 1).Trim(),
                        Line = n + 1
                    });
                    continue;
                }

                string name, rest;
                if (colon >= 0) { name = trimmed.Substring(0, colon).Trim(); rest = trimmed.Substring(colon + 1).Trim(); }
                else { name = trimmed; rest = string.Empty; }
                bool inactive = StripInactive(ref name) | StripInactive(ref rest);
                string method = null;
                int arrow = rest.IndexOf("->", StringComparison.Ordinal);
                if (arrow >= 0)
                {
                    method = rest.Substring(arrow + 2).Trim();
                    rest = rest.Substring(0, arrow).Trim();
                    inactive |= StripInactive(ref method) | StripInactive(ref rest);
                }

                GameObject go = new GameObject(name);
                if ((object)parent != null) Attach(go, parent);
                else if ((object)view.Root == null) view.Root = go;
                else
                {
                    view.Warn(n + 1, "more than one top object; " + name + " is put under " + view.Root.name);
                    Attach(go, view.Root);
                }
                stack.Add(new KeyValuePair<int, GameObject>(level, go));
                view.Objects.Add(go);
                AddComponents(view, go, rest, n + 1);
                if (!string.IsNullOrEmpty(method) && !AddToOnClick(view, go, method, n + 1))
                    ((ViewTap)PlayerLoop.AddComponent(go, typeof(ViewTap))).method = method;
                if (inactive) go.m_ActiveSelf = false;
            }
            if ((object)view.Root == null)
            {
                view.Warn(0, "no object");
                view.Root = new GameObject(System.IO.Path.GetFileNameWithoutExtension(path));
            }
            foreach (Deferred d in view.Deferred) ResolveDeferred(view, d);
            foreach (FieldRef f in view.FieldRefs) ResolveFieldRef(view, f);
            foreach (GameObject go in view.Objects) Bind(go);
            return view.Root;
        }

        static bool StripInactive(ref string s)
        {
            if (s == null) return false;
            int i = s.IndexOf("[inactive]", StringComparison.Ordinal);
            if (i < 0) return false;
            s = (s.Substring(0, i) + s.Substring(i + "[inactive]".Length)).Trim();
            return true;
        }

        // ---- components and values ----

        static void AddComponents(View view, GameObject go, string rest, int line)
        {
            int i = 0;
            while (i < rest.Length)
            {
                if (char.IsWhiteSpace(rest[i])) { i++; continue; }
                int start = i;
                while (i < rest.Length && (char.IsLetterOrDigit(rest[i]) || rest[i] == '_' || rest[i] == '.')) i++;
                if (i == start)
                {
                    view.Warn(line, "unexpected '" + rest[i] + "'");
                    i++;
                    continue;
                }
                string typeName = rest.Substring(start, i - start);
                string args = null;
                if (i < rest.Length && rest[i] == '(')
                {
                    int close = rest.IndexOf(')', i);
                    if (close < 0) close = rest.Length;
                    args = rest.Substring(i + 1, close - i - 1);
                    i = Math.Min(close + 1, rest.Length);
                }
                object target;
                if (typeName == "GameObject") target = go;
                else if (typeName == "Transform") target = go.m_Transform;
                else
                {
                    Type type = TypeFinder.FindByName(typeName, typeof(Component));
                    if (type == null || type.IsAbstract)
                    {
                        view.Warn(line, "no component class " + typeName);
                        continue;
                    }
                    Component existing = null;
                    foreach (Component c in go.m_Components)
                        if (c.GetType() == type) { existing = c; break; }
                    target = (object)existing != null ? existing : PlayerLoop.AddComponent(go, type);
                    if (target == null) continue;
                }
                if (string.IsNullOrEmpty(args)) continue;
                foreach (string part in args.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = part.IndexOf('=');
                    if (eq < 0)
                    {
                        view.Warn(line, "'" + part + "' is not field=value");
                        continue;
                    }
                    SetMember(view, target, part.Substring(0, eq).Trim(), part.Substring(eq + 1), go, line);
                }
            }
        }

        /// <summary>
        /// Unlike Unity's serializer, which stores only fields, a view value can go to a property
        /// with any setter and to a non-public field without [SerializeField]; public members
        /// anywhere in the class chain are tried before non-public ones.
        /// </summary>
        static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags pub = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, pub);
                if (f != null && !f.IsInitOnly) return f;
                foreach (PropertyInfo p in t.GetProperties(pub))
                    if (p.Name == name && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0) return p;
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, any);
                if (f != null && !f.IsInitOnly) return f;
                foreach (PropertyInfo p in t.GetProperties(any))
                    if (p.Name == name && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static Type MemberType(MemberInfo m)
        {
            return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
        }

        static void Assign(View view, object target, MemberInfo m, object value, int line)
        {
            try
            {
                if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
                else ((PropertyInfo)m).GetSetMethod(true).Invoke(target, new[] { value });
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                view.Warn(line, "setting " + m.Name + " on " + target.GetType().Name + " failed: " + inner.Message);
            }
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static void SetMember(View view, object target, string name, string value, GameObject owner, int line)
        {
            if (target is GameObject && name == "layer" && !Regex.IsMatch(value.Trim(), "^-?[0-9]+$"))
            {
                ((GameObject)target).layer = LayerMask.NameToLayer(value.Trim());
                return;
            }
            MemberInfo m = FindMember(target.GetType(), name);
            if (m == null)
            {
                view.Warn(line, target.GetType().Name + " has no field " + name);
                return;
            }
            Type mt = MemberType(m);
            Type et = ElementType(mt);
            if (typeof(Object).IsAssignableFrom(mt) || (et != null && typeof(Object).IsAssignableFrom(et)))
            {
                view.Deferred.Add(new Deferred { Target = target, Member = m, Value = value.Trim(), Owner = owner, Line = line });
                return;
            }
            if (CallbackConstructor(et ?? mt) != null)
            {
                view.Deferred.Add(new Deferred { Target = target, Member = m, Value = value.Trim(), Owner = owner, Line = line, Callback = true });
                return;
            }
            object v;
            if (!TryConvert(value, mt, out v))
            {
                view.Warn(line, "'" + value + "' is not a " + mt.Name + " for " + name);
                return;
            }
            Assign(view, target, m, v, line);
        }

        static bool TryConvert(string s, Type t, out object v)
        {
            v = null;
            try
            {
                Type nullable = Nullable.GetUnderlyingType(t);
                if (nullable != null) t = nullable;
                if (t == typeof(string) || t == typeof(object)) { v = s.Replace("\\n", "\n"); return true; }
                string x = s.Trim();
                if (t == typeof(bool))
                {
                    v = x == "1" || string.Equals(x, "true", StringComparison.OrdinalIgnoreCase);
                    return v is bool && ((bool)v || x == "0" || string.Equals(x, "false", StringComparison.OrdinalIgnoreCase));
                }
                if (t.IsEnum)
                {
                    v = Enum.Parse(t, x.Replace('|', ','), true);
                    return true;
                }
                if (t.IsPrimitive || t == typeof(decimal))
                {
                    long l;
                    if (t != typeof(float) && t != typeof(double) && t != typeof(decimal) && long.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                        v = Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                    else
                        v = Convert.ChangeType(double.Parse(x, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                    return true;
                }
                Type et = ElementType(t);
                if (et != null)
                {
                    string[] parts = x.Length == 0 ? new string[0] : x.Split(x.Contains(";") ? ';' : ',');
                    IList list = t.IsArray ? (IList)Array.CreateInstance(et, parts.Length) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < parts.Length; i++)
                    {
                        object e;
                        if (!TryConvert(parts[i], et, out e)) return false;
                        if (t.IsArray) list[i] = e;
                        else list.Add(e);
                    }
                    v = list;
                    return true;
                }
                if (t.IsValueType)
                {
                    string[] parts = x.Split(',');
                    float[] f = new float[parts.Length];
                    for (int i = 0; i < parts.Length; i++) f[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
                    if (t == typeof(Quaternion) && f.Length == 3) { v = RotationMath.Euler(f[0], f[1], f[2]); return true; }
                    foreach (ConstructorInfo c in t.GetConstructors())
                    {
                        ParameterInfo[] ps = c.GetParameters();
                        if (ps.Length != f.Length) continue;
                        object[] args = new object[ps.Length];
                        bool ok = true;
                        for (int i = 0; i < ps.Length && ok; i++)
                        {
                            if (!ps[i].ParameterType.IsPrimitive) ok = false;
                            else args[i] = Convert.ChangeType(f[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                        }
                        if (!ok) continue;
                        v = c.Invoke(args);
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        // ---- object references ----

        static object ConvertObject(GameObject go, Type t)
        {
            if ((object)go == null) return null;
            if (t == typeof(GameObject) || t == typeof(Object)) return go;
            if (t == typeof(Transform)) return go.m_Transform;
            if (typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
            return null;
        }

        static object ResolveObject(View view, string value, Type t, GameObject owner)
        {
            if (value.Length == 0 || value == "null") return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                Transform found = owner.m_Transform.Find(value);
                if ((object)found == null) found = view.Root.m_Transform.Find(value);
                if ((object)found == null && view.Root.name == value) found = view.Root.m_Transform;
                if ((object)found == null)
                {
                    GameObject d = FindDescendant(view.Root, value);
                    if ((object)d != null) found = d.m_Transform;
                }
                if ((object)found != null) return ConvertObject(found.m_GameObject, t);
                return ConvertObject(Resources.Load(value, typeof(GameObject)) as GameObject, t);
            }
            return Resources.Load(value, t);
        }

        // An editor-set callback (NGUI's EventDelegate): a class built from (MonoBehaviour, method).
        static ConstructorInfo CallbackConstructor(Type t)
        {
            if (t == null || !t.IsClass || typeof(Object).IsAssignableFrom(t) || t == typeof(string)) return null;
            return t.GetConstructor(new[] { typeof(MonoBehaviour), typeof(string) });
        }

        // A button's onClick list (NGUI's UIButton) takes the tapped method as the editor would set it.
        static bool AddToOnClick(View view, GameObject go, string method, int line)
        {
            foreach (Component c in go.m_Components)
            {
                MemberInfo m = FindMember(c.GetType(), "onClick");
                if (m == null || CallbackConstructor(ElementType(MemberType(m)) ?? MemberType(m)) == null) continue;
                view.Deferred.Add(new Deferred { Target = c, Member = m, Value = method, Owner = go, Line = line, Callback = true });
                return true;
            }
            return false;
        }

        // The nearest component, on the object or above it, that has the method.
        static MonoBehaviour MethodOwner(GameObject go, string method)
        {
            for (Transform t = go.m_Transform; (object)t != null; t = t.m_Parent)
                foreach (Component c in t.m_GameObject.m_Components)
                    if (c is MonoBehaviour && !(c is ViewTap) && Messages.Find(c.GetType(), method) != null) return (MonoBehaviour)c;
            return null;
        }

        static void ResolveCallbacks(View view, Deferred d)
        {
            Type mt = MemberType(d.Member);
            Type et = ElementType(mt);
            ConstructorInfo ctor = CallbackConstructor(et ?? mt);
            List<object> items = new List<object>();
            foreach (string part in d.Value.Split(';'))
            {
                string method = part.Trim();
                if (method.Length == 0) continue;
                MonoBehaviour target = MethodOwner(d.Owner, method);
                if ((object)target == null)
                {
                    view.Warn(d.Line, "no component on or above " + d.Owner.name + " has a method " + method);
                    continue;
                }
                items.Add(ctor.Invoke(new object[] { target, method }));
            }
            if (et == null)
            {
                if (items.Count > 0) Assign(view, d.Target, d.Member, items[0], d.Line);
                return;
            }
            object current = d.Member is FieldInfo ? ((FieldInfo)d.Member).GetValue(d.Target) : ((PropertyInfo)d.Member).GetValue(d.Target);
            if (current is IList && !mt.IsArray)
                foreach (object o in items) ((IList)current).Add(o);
            else
                Assign(view, d.Target, d.Member, MakeCollection(mt, et, items), d.Line);
        }

        static void ResolveDeferred(View view, Deferred d)
        {
            if (d.Callback)
            {
                ResolveCallbacks(view, d);
                return;
            }
            Type mt = MemberType(d.Member);
            Type et = ElementType(mt);
            object value;
            if (et != null && typeof(Object).IsAssignableFrom(et))
            {
                List<object> items = new List<object>();
                foreach (string part in d.Value.Split(';'))
                {
                    object o = ResolveObject(view, part.Trim(), et, d.Owner);
                    if (o != null) items.Add(o);
                    else view.Warn(d.Line, "nothing named " + part.Trim() + " for " + d.Member.Name);
                }
                value = MakeCollection(mt, et, items);
            }
            else
            {
                value = ResolveObject(view, d.Value, mt, d.Owner);
                if (value == null && d.Value != "null") view.Warn(d.Line, "nothing named " + d.Value + " for " + d.Member.Name);
            }
            Assign(view, d.Target, d.Member, value, d.Line);
        }

        static object MakeCollection(Type t, Type et, List<object> items)
        {
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            IList list = (IList)Activator.CreateInstance(t);
            foreach (object o in items) list.Add(o);
            return list;
        }

        static void ResolveFieldRef(View view, FieldRef f)
        {
            GameObject template = Resources.Load(f.Path, typeof(GameObject)) as GameObject;
            if ((object)template == null) view.Warn(f.Line, "no view " + f.Path + " for " + f.Field);
            bool set = false;
            foreach (Component c in f.Owner.m_Components.ToArray())
            {
                MemberInfo m = FindMember(c.GetType(), f.Field);
                if (m == null || !typeof(Object).IsAssignableFrom(MemberType(m))) continue;
                Assign(view, c, m, ConvertObject(template, MemberType(m)), f.Line);
                set = true;
            }
            if (!set) view.Warn(f.Line, "no component of " + f.Owner.name + " has a field " + f.Field);
        }

        // ---- binding by name ----

        static GameObject FindDescendant(GameObject go, string name)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                Queue<Transform> queue = new Queue<Transform>(go.m_Transform.m_Children);
                while (queue.Count > 0)
                {
                    Transform t = queue.Dequeue();
                    string n = t.m_GameObject.name;
                    if (pass == 0 ? n == name : string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) return t.m_GameObject;
                    foreach (Transform c in t.m_Children) queue.Enqueue(c);
                }
            }
            return null;
        }

        static bool IsObjectRef(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static void Bind(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (!(c is Transform || c is ViewTap)) BindFields(go, c);
        }

        // A component's fields, or those of a plain [Serializable] object (c) that it holds.
        static void BindFields(GameObject go, object c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Only the game's own fields may get made-up children; the engine's and the
                // plug-ins' fields take a named descendant or stay as they are.
                bool own = !TypeFinder.IsEngineOrPlugin(t.Assembly);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity still serializes a field marked [HideInInspector]; here such a field,
                    // like a [NonSerialized] or readonly one, is never bound by name.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    Type ft = f.FieldType;
                    if (IsPlainSerializable(ft))
                    {
                        // Unity makes the instance itself; its fields bind from the object named like the field.
                        object inner = f.GetValue(c);
                        if (inner == null) f.SetValue(c, inner = Activator.CreateInstance(ft, true));
                        GameObject holder = FindDescendant(go, f.Name);
                        if ((object)holder != null) BindFields(holder, inner);
                        continue;
                    }
                    if (IsObjectRef(ft))
                    {
                        if ((object)(f.GetValue(c) as Object) == null) BindOne(go, c, f, ft, own);
                        continue;
                    }
                    Type et = ElementType(ft);
                    if (et != null && IsObjectRef(et))
                    {
                        ICollection current = f.GetValue(c) as ICollection;
                        if (current == null || current.Count == 0) BindMany(go, c, f, ft, et);
                    }
                }
            }
        }

        static bool IsPlainSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && TypeFinder.IsProjectAssembly(t.Assembly) && t.IsDefined(typeof(SerializableAttribute), false)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static void BindOne(GameObject go, object c, FieldInfo f, Type ft, bool own)
        {
            GameObject found = FindDescendant(go, f.Name);
            object value = null;
            if ((object)found != null)
            {
                value = ConvertObject(found, ft);
                if (value == null && own && TypeFinder.IsEngineOrPlugin(ft.Assembly) && !ft.IsAbstract)
                    value = PlayerLoop.AddComponent(found, ft);
            }
            else if (!own || !(c is Component)) { }
            else if (ft != typeof(Transform) && (object)go.GetComponent(ft) != null && (object)go.GetComponent(ft) != c)
                value = go.GetComponent(ft);
            else if (ft == typeof(GameObject) || ft == typeof(Transform) || (TypeFinder.IsEngineOrPlugin(ft.Assembly) && !ft.IsAbstract))
            {
                GameObject child = new GameObject(f.Name);
                Attach(child, go);
                value = ft == typeof(GameObject) ? child : ft == typeof(Transform) ? (object)child.m_Transform : PlayerLoop.AddComponent(child, ft);
            }
            if (value != null) f.SetValue(c, value);
        }

        static void BindMany(GameObject go, object c, FieldInfo f, Type ft, Type et)
        {
            List<KeyValuePair<int, GameObject>> numbered = new List<KeyValuePair<int, GameObject>>();
            Regex pattern = new Regex("^" + Regex.Escape(f.Name) + "([0-9]+)$", RegexOptions.IgnoreCase);
            Queue<Transform> queue = new Queue<Transform>(go.m_Transform.m_Children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                Match m = pattern.Match(t.m_GameObject.name);
                if (m.Success) numbered.Add(new KeyValuePair<int, GameObject>(int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), t.m_GameObject));
                foreach (Transform ch in t.m_Children) queue.Enqueue(ch);
            }
            List<GameObject> sources = new List<GameObject>();
            if (numbered.Count > 0)
            {
                numbered.Sort((a, b) => a.Key.CompareTo(b.Key));
                foreach (KeyValuePair<int, GameObject> p in numbered) sources.Add(p.Value);
            }
            else
            {
                GameObject holder = FindDescendant(go, f.Name);
                if ((object)holder == null) return;
                foreach (Transform ch in holder.m_Transform.m_Children) sources.Add(ch.m_GameObject);
            }
            List<object> items = new List<object>();
            foreach (GameObject s in sources)
            {
                object o = ConvertObject(s, et);
                if (o != null) items.Add(o);
            }
            if (items.Count > 0) f.SetValue(c, MakeCollection(ft, et, items));
        }
    }
}
