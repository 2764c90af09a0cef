// Stand-in for Unity's UnityEngine.Resources (engine not available here): loads assets by path from
// the Resources folder (Engine.ResourcesRoot). A .prefab file is a view (see Views): loading returns
// its hidden template, which Instantiate copies. A text file (.txt, .xml, .bytes, .csv, .json) is a
// TextAsset. Anything else (art: textures, sounds, animations, materials) is a blank placeholder of
// the asked type named after the path; so is an art asset of a named type that has no file. An
// untyped or GameObject/TextAsset load of a missing file returns null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Resources also has LoadAll, LoadAsync and UnloadAsset, while this stub offers only
    /// Load and UnloadUnusedAssets.
    /// </summary>
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, string[]> s_Listings = new Dictionary<string, string[]>();
        static readonly HashSet<string> s_Loading = new HashSet<string>();

        static readonly string[] s_TextExtensions = { ".txt", ".xml", ".bytes", ".csv", ".json", ".html", ".htm", ".yaml" };

        internal static void ClearCache()
        {
            s_Assets.Clear();
            s_Listings.Clear();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            string file = FindFile(path, type);
            if (file == null)
            {
                if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
                    || type == typeof(TextAsset) || type.IsAbstract)
                    return null;
                // Unity returns null for any type when no asset exists at the path. This stub
                // instead makes a blank placeholder here for concrete, non-component Object types
                // such as Texture2D or AudioClip.
                return Placeholder(path, type);
            }
            Object asset;
            if (!s_Assets.TryGetValue(file, out asset) || asset == null)
            {
                if (!s_Loading.Add(file))
                {
                    Debug.LogError("Resources.Load: the view " + path + " refers to itself.");
                    return null;
                }
                try
                {
                    asset = FromFile(path, Path.GetExtension(file), File.ReadAllBytes(file), type);
                }
                finally
                {
                    s_Loading.Remove(file);
                }
                if (asset == null) return null;
                // Only views and text assets are cached here. So each Load of an art path builds a
                // new placeholder, and two loads of the same texture give two different objects,
                // whereas Unity returns the same loaded asset each time.
                if (asset is GameObject || asset is TextAsset) s_Assets[file] = asset;
            }
            return As(asset, type);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unity's UnloadUnusedAssets frees assets that nothing references and finishes
            // asynchronously. This stub frees nothing, leaves s_Assets as it is, and returns an
            // operation that is already done with progress 1.
            return new AsyncOperation { m_IsDone = true, m_Progress = 1f };
        }

        // One file's content as an asset: a view template for .prefab, a TextAsset for text files,
        // else a blank placeholder (also used for the files of an AssetBundle).
        internal static Object FromFile(string path, string extension, byte[] content, Type type)
        {
            string ext = (extension ?? string.Empty).ToLowerInvariant();
            if (ext.Length > 0 && ext[0] != '.') ext = "." + ext;
            string name = Path.GetFileNameWithoutExtension(path);
            if (ext == ".prefab")
                return Views.Build(path, System.Text.Encoding.UTF8.GetString(content ?? new byte[0]));
            if (Array.IndexOf(s_TextExtensions, ext) >= 0)
            {
                TextAsset t = new TextAsset(content);
                t.name = name;
                return t;
            }
            Type placeholderType = type;
            if (type == null || type == typeof(Object) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
                placeholderType = ArtTypeOf(ext);
            return Placeholder(path, placeholderType);
        }

        static Type ArtTypeOf(string ext)
        {
            string typeName;
            switch (ext)
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".bmp": case ".gif": case ".tif":
                    typeName = "UnityEngine.Texture2D"; break;
                case ".mp3": case ".ogg": case ".wav": case ".aif": case ".aiff":
                    typeName = "UnityEngine.AudioClip"; break;
                case ".anim":
                    typeName = "UnityEngine.AnimationClip"; break;
                case ".mat":
                    typeName = "UnityEngine.Material"; break;
                default:
                    typeName = null; break;
            }
            Type t = typeName == null ? null : typeof(Object).Assembly.GetType(typeName);
            return t ?? typeof(Object);
        }

        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                bool building = PlayerLoop.s_BuildingTemplate;
                PlayerLoop.s_BuildingTemplate = true;
                try { return new GameObject(Path.GetFileNameWithoutExtension(path)); }
                finally { PlayerLoop.s_BuildingTemplate = building; }
            }
            if (typeof(Component).IsAssignableFrom(type) || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            Object o;
            try
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Resources.Load: no placeholder of " + type.Name + " for " + path + ": " + e.Message);
                return null;
            }
            o.name = Path.GetFileNameWithoutExtension(path);
            return o;
        }

        static Object As(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            if ((object)go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        // ---- files ----

        static string[] Listing(string dir)
        {
            string[] files;
            if (!s_Listings.TryGetValue(dir, out files))
            {
                files = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
                Array.Sort(files, StringComparer.Ordinal);
                s_Listings[dir] = files;
            }
            return files;
        }

        // The folder under the root, matching each part exactly or else ignoring case.
        static string ResolveDirectory(string relative)
        {
            string dir = Engine.ResourcesRoot;
            if (!Directory.Exists(dir)) return null;
            if (string.IsNullOrEmpty(relative)) return dir;
            foreach (string part in relative.Split('/'))
            {
                if (part.Length == 0) continue;
                string exact = Path.Combine(dir, part);
                if (Directory.Exists(exact)) { dir = exact; continue; }
                string found = null;
                foreach (string d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { found = d; break; }
                if (found == null) return null;
                dir = found;
            }
            return dir;
        }

        static string FindFile(string path, Type type)
        {
            int slash = path.LastIndexOf('/');
            string dir = ResolveDirectory(slash < 0 ? string.Empty : path.Substring(0, slash));
            if (dir == null) return null;
            string name = slash < 0 ? path : path.Substring(slash + 1);
            List<string> candidates = new List<string>();
            foreach (string f in Listing(dir))
                if (Path.GetFileNameWithoutExtension(f) == name) candidates.Add(f);
            if (candidates.Count == 0)
                foreach (string f in Listing(dir))
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) candidates.Add(f);
            if (candidates.Count == 0) return null;
            Predicate<string> wanted = null;
            if (type == typeof(TextAsset))
                wanted = f => Array.IndexOf(s_TextExtensions, Path.GetExtension(f).ToLowerInvariant()) >= 0;
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
                wanted = f => Path.GetExtension(f).ToLowerInvariant() == ".prefab";
            if (wanted != null)
            {
                string best = candidates.Find(wanted);
                if (best != null) return best;
                if (type != typeof(Object)) return null;
            }
            return candidates[0];
        }
    }
}
