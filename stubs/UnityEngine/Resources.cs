// Stand-in for UnityEngine.Resources and the asset types it hands back. Load reads the files kept under the
// folders named Resources that are copied beside the program: .xml/.txt/.bytes/.json/.csv come back as TextAsset;
// a path with no file comes back null, as in Unity, but for the UI's prefabs: they are not part of the project and
// the code loading its panels can't go on without one, so a GameObject asked for under GUI/ (in a folder that holds
// no data files) is a blank prefab of that name (an asset, not in the scene).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) { this.asset = asset; }
        public Object asset { get; private set; }
    }

    public static class Resources
    {
        static Dictionary<string, string> index;
        static readonly string[] textExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml" };

        // "resource path without extension" (lower case) -> file on disk
        static Dictionary<string, string> Index()
        {
            if (index != null) return index;
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string dir in Directory.GetDirectories(AppContext.BaseDirectory, "Resources", SearchOption.AllDirectories))
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    string rel = Path.GetRelativePath(dir, file).Replace('\\', '/');
                    string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant();
                    if (!d.ContainsKey(key)) d[key] = file;
                }
            return index = d;
        }

        static Object LoadFile(string file, Type type)
        {
            if (Array.IndexOf(textExtensions, Path.GetExtension(file).ToLowerInvariant()) < 0) return null;
            if (type != null && !type.IsAssignableFrom(typeof(TextAsset))) return null;
            TextAsset t = new TextAsset(File.ReadAllBytes(file));
            t.name = Path.GetFileNameWithoutExtension(file);
            return t;
        }

        public static Object Load(string path) { return Load(path, null); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file;
            if (path == null) return null;
            string key = path.Replace('\\', '/').ToLowerInvariant();
            if (Index().TryGetValue(key, out file)) return LoadFile(file, systemTypeInstance);
            lock (prefabs) if (prefabs.ContainsKey(key) && !prefabs[key].destroyed && (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(prefabs[key]))) return prefabs[key];
            if (systemTypeInstance != null && systemTypeInstance != typeof(GameObject) && systemTypeInstance != typeof(Object)) return null;
            int slash = key.LastIndexOf('/');
            if (slash < 0 || !key.StartsWith("gui/", StringComparison.Ordinal)) return null;
            string folder = key.Substring(0, slash + 1);
            foreach (string k in index.Keys) if (k.StartsWith(folder, StringComparison.Ordinal)) return null;
            lock (prefabs)
            {
                GameObject prefab;
                if (!prefabs.TryGetValue(key, out prefab) || prefab.destroyed)
                    prefabs[key] = prefab = GameObject.Asset(path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1));
                return prefab;
            }
        }
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static void AddPrefab(string path, GameObject prefab) { lock (prefabs) prefabs[path.Replace('\\', '/').ToLowerInvariant()] = prefab; }
        // the blank prefab already handed out for a path, if any (the game may keep it, as ModelPools' cache does)
        internal static GameObject BlankPrefab(string path)
        {
            GameObject go;
            lock (prefabs)
                return prefabs.TryGetValue(path.Replace('\\', '/').ToLowerInvariant(), out go) && !go.destroyed
                    && go.components.Count == 1 && go.transform.childCount == 0 ? go : null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }

        public static Object[] LoadAll(string path) { return LoadAll(path, null); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string prefix = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            if (prefix.Length > 0) prefix += "/";
            List<string> keys = new List<string>(Index().Keys);
            keys.Sort(StringComparer.Ordinal);
            List<Object> l = new List<Object>();
            foreach (string key in keys)
                if (key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    Object o = LoadFile(index[key], systemTypeInstance);
                    if (o != null) l.Add(o);
                }
            return l.ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type); }
    }
}
