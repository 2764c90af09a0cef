// Part of the stand-in for Unity's engine (not available here): finds the classes that views name
// by their simple name, in the game, the plug-ins and the engine (as the editor's script
// references would).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Maps a name to a class assignable to a base type, caching each answer, null included, per
    /// name and base. Game is searched first, then Plugins and UnityEngine, then other
    /// non-framework assemblies; passes try exact non-nested names, then nested or full names, then
    /// any case.
    /// </summary>
    internal static class TypeFinder
    {
        static readonly Dictionary<(string, Type), Type> s_Cache = new Dictionary<(string, Type), Type>();
        static bool s_Loaded;

        internal static bool IsEngineOrPlugin(Assembly a)
        {
            string n = a.GetName().Name;
            return n == "UnityEngine" || n == "Plugins";
        }

        internal static bool IsProjectAssembly(Assembly a)
        {
            string n = a.GetName().Name;
            return n == "UnityEngine" || n == "Plugins" || n == "Game" || n == "Android";
        }

        static List<Assembly> Assemblies()
        {
            if (!s_Loaded)
            {
                s_Loaded = true;
                foreach (string name in new[] { "Plugins", "Game" })
                {
                    try { Assembly.Load(new AssemblyName(name)); }
                    catch (Exception) { }
                }
            }
            List<Assembly> first = new List<Assembly>(), rest = new List<Assembly>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                string n = a.GetName().Name;
                if (n == "Game") first.Insert(0, a);
                else if (n == "Plugins" || n == "UnityEngine") first.Add(a);
                else if (!n.StartsWith("System") && !n.StartsWith("Microsoft") && n != "mscorlib" && n != "netstandard") rest.Add(a);
            }
            first.AddRange(rest);
            return first;
        }

        static Type[] TypesOf(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }

        internal static Type FindByName(string name, Type baseType)
        {
            Type found;
            if (s_Cache.TryGetValue((name, baseType), out found)) return found;
            List<Assembly> assemblies = Assemblies();
            for (int pass = 0; pass < 3 && found == null; pass++)
            {
                foreach (Assembly a in assemblies)
                {
                    foreach (Type t in TypesOf(a))
                    {
                        if (!baseType.IsAssignableFrom(t)) continue;
                        bool match = pass == 0 ? (t.Name == name && !t.IsNested)
                                   : pass == 1 ? (t.Name == name || t.FullName == name)
                                   : string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase);
                        if (match) { found = t; break; }
                    }
                    if (found != null) break;
                }
            }
            s_Cache[(name, baseType)] = found;
            return found;
        }
    }
}
