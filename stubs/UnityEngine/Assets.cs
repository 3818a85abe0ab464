// Stands in for the Unity engine's Application, scene loading, Resources, TextAsset, PlayerPrefs, WWW and AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class Application
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<(AsyncOperation op, int index)> loads = new List<(AsyncOperation, int)>();
        public static bool quitRequested;
        public static string persistentDataPath;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; } = "";
        /// <summary>
        /// Always false here; Unity answers true while the game runs in the editor.
        /// </summary>
        public static bool isEditor => false;

        public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);
        public static void Quit() => quitRequested = true;

        // LoadLevel loads at the end of this frame, LoadLevelAsync a few frames later.
        public static void LoadLevel(int index) => Queue(index, index.ToString(), 1);
        public static void LoadLevel(string name) => Queue(IndexOf(name), name, 1);
        public static AsyncOperation LoadLevelAsync(int index) => Queue(index, index.ToString(), 3);
        public static AsyncOperation LoadLevelAsync(string name) => Queue(IndexOf(name), name, 3);
        static int IndexOf(string name) => scenes.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First();
        static AsyncOperation Queue(int index, string what, int frames)
        {
            var op = new AsyncOperation { framesLeft = frames };
            if (!scenes.ContainsKey(index))
            {
                Debug.LogError($"Level '{what}' couldn't be loaded because it has not been added to the build settings.");
                op.isDone = true; op.progress = 1;
            }
            else loads.Add((op, index));
            return op;
        }

        // Runs once a frame after LateUpdate: each pending load advances, then loads its scene.
        internal static void Progress()
        {
            foreach (var l in loads.ToArray())
            {
                var op = l.op;
                if (--op.framesLeft > 0) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
                loads.Remove(l);
                Load(l.index);
                op.progress = 1; op.isDone = true;
            }
        }

        internal static void Load(int index)
        {
            if (!scenes.TryGetValue(index, out var s)) { Debug.LogError($"Level '{index}' couldn't be loaded because it has not been added to the build settings."); return; }
            Engine.UnloadScene();
            loadedLevel = index; loadedLevelName = s.name;
            Time.LevelLoaded();
            Engine.Build(s.build ?? (() => { }));
        }

        internal static void Clear()
        {
            scenes.Clear(); loads.Clear(); quitRequested = false; loadedLevel = 0; loadedLevelName = "";
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
        public byte[] bytes { get; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] exts = { ".xml", ".txt", ".json", ".bytes" };
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Func<string, bool> PlaceholderFor = p => true;

        public static void RegisterPrefab(string path, params Type[] components)
        {
            var g = new GameObject(Path.GetFileName(path)) { placeholder = true, template = true };
            foreach (var t in components) Engine.AddComponent(g, t, true);
            prefabs[path] = g;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Unity gives null for a missing asset; here a GameObject request with no registered
        /// prefab gets a new placeholder, kept for later loads, unless PlaceholderFor(path) returns
        /// false.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var t = systemTypeInstance;
            if (t.IsAssignableFrom(typeof(TextAsset)))
                foreach (var e in exts)
                {
                    var f = Path.Combine(Root, path + e);
                    if (File.Exists(f)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(f));
                }
            if (!t.IsAssignableFrom(typeof(GameObject))) return null;
            if (prefabs.TryGetValue(path, out var g) && g != null) return g;
            if (!PlaceholderFor(path)) return null;
            return prefabs[path] = new GameObject(Path.GetFileName(path)) { placeholder = true, template = true };
        }

        // The text assets in that folder and the prefabs registered in it.
        public static Object[] LoadAll(string path)
        {
            var dir = Path.Combine(Root, path);
            var texts = Directory.Exists(dir) ? Directory.GetFiles(dir).Where(f => exts.Contains(Path.GetExtension(f))).OrderBy(f => f)
                .Select(f => (Object)new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f))) : new Object[0];
            return texts.Concat(prefabs.Where(p => Path.GetDirectoryName(p.Key) == path && p.Value != null).Select(p => p.Value)).ToArray();
        }

        /// <summary>
        /// Unloads nothing; Unity frees the assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };

        internal static void Clear()
        {
            foreach (var g in prefabs.Values) if (g != null) Engine.DestroyNow(g, false);
            prefabs.Clear();
            PlaceholderFor = p => true;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.txt");

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        /// <summary>
        /// Each set or delete rewrites the whole file at once; Unity writes to disk on Save or when
        /// the application quits.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }

        public static void Save() =>
            File.WriteAllLines(FilePath, values.Select(p => Esc(p.Key) + "\t" + Esc(p.Value)));

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab >= 0) values[Unesc(line.Substring(0, tab))] = Unesc(line.Substring(tab + 1));
            }
        }

        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
    }

    public sealed class WWW
    {
        static string folder;
        public static string serverFolder
        {
            get => folder ?? Environment.GetEnvironmentVariable("GAME_ASSET_SERVER") ?? Path.GetFullPath(Path.Combine(Application.persistentDataPath ?? ".", "..", "AssetServer"));
            set => folder = value;
        }
        /// <summary>
        /// Unity downloads the URL over the network across frames; here the URL's path is read at
        /// once from serverFolder, and a missing file only sets error.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            var path = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.AbsolutePath : url;
            var file = Path.Combine(serverFolder, Uri.UnescapeDataString(path).TrimStart('/'));
            if (File.Exists(file)) bytes = File.ReadAllBytes(file);
            else error = "404 Not Found: " + url;
        }
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        readonly string url;
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        public bool isDone => true;
        public float progress => 1;
        public AssetBundle assetBundle => error == null ? new AssetBundle() : null;
        public override string ToString() => $"WWW {url}" + (error == null ? "" : " error: " + error);
    }

    public sealed class AssetBundle : Object
    {
        /// <summary>
        /// Unity loads the named asset from the bundle; here the name goes to Resources.Load, and
        /// Unload does nothing.
        /// </summary>
        public Object Load(string name) => Resources.Load(name);
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
