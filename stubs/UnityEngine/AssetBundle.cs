// Stand-in for Unity's UnityEngine.AssetBundle (engine not available here): a bundle is a zip of
// Resources-style files (e.g. "Resources/Prefab/UI/Login.prefab", "Resources/Audio/bgm.mp3");
// Load(name) finds an entry by its path (with or without "Assets/", "Resources/" and the extension)
// or by its file name, and turns it into an asset as Resources does (a view for .prefab, a
// TextAsset for text, else a blank placeholder of the asked type). Unload(true) destroys what was
// loaded from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private bool m_Unloaded;

        public AssetBundle() { }

        // The bundle in a download's body; null when the body is not a zip.
        internal static AssetBundle FromBytes(byte[] data, string url)
        {
            if (data == null || data.Length < 4) return null;
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (Stream s = e.Open())
                        {
                            MemoryStream m = new MemoryStream();
                            s.CopyTo(m);
                            bundle.m_Entries[e.FullName.Replace('\\', '/')] = m.ToArray();
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            string file = url ?? string.Empty;
            int q = file.IndexOf('?');
            if (q >= 0) file = file.Substring(0, q);
            bundle.name = Path.GetFileNameWithoutExtension(file);
            return bundle;
        }

        // The Resources-style path of an entry: without "Assets/", "Resources/" and the extension.
        private static string ResourcePath(string entry)
        {
            string p = entry;
            if (p.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase)) p = p.Substring(7);
            int r = p.IndexOf("Resources/", StringComparison.OrdinalIgnoreCase);
            if (r >= 0) p = p.Substring(r + 10);
            string ext = Path.GetExtension(p);
            return ext.Length > 0 ? p.Substring(0, p.Length - ext.Length) : p;
        }

        private string FindEntry(string name)
        {
            if (name == null) return null;
            string n = name.Replace('\\', '/');
            if (m_Entries.ContainsKey(n)) return n;
            string wanted = ResourcePath(n);
            foreach (string e in m_Entries.Keys)
                if (string.Equals(ResourcePath(e), wanted, StringComparison.OrdinalIgnoreCase)) return e;
            foreach (string e in m_Entries.Keys)
                if (string.Equals(Path.GetFileNameWithoutExtension(e), wanted, StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            if (m_Unloaded) return null;
            string entry = FindEntry(name);
            if (entry == null) return null;
            Object asset;
            if (!m_Loaded.TryGetValue(entry, out asset) || asset == null)
            {
                asset = Resources.FromFile(ResourcePath(entry), Path.GetExtension(entry), m_Entries[entry], type);
                if (asset == null) return null;
                m_Loaded[entry] = asset;
            }
            if (type != null && !type.IsInstanceOfType(asset)) return null;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_Loaded.Values)
                    if (o != null) DestroyImmediate(o);
            }
            m_Loaded.Clear();
            m_Entries.Clear();
            m_Unloaded = true;
        }
    }
}
