// Stand-in for the Unity engine: Resources (text assets from Assets/Resources, blank sprites, host-registered prefabs),
// TextAsset and Application.dataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class Application
    {
        /// <summary>The "Assets" folder found walking up from the current folder, else the copy next to the assemblies.</summary>
        public static string dataPath
        {
            get
            {
                for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "Assets");
                    if (Directory.Exists(p)) return p;
                }
                return Path.Combine(AppContext.BaseDirectory, "Assets");
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>The host registers the prefabs the scripts load by path.</summary>
        public static void Register(string path, Object obj) { registered[path] = obj; }

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            if (registered.TryGetValue(path, out Object o) && o is T found && found != null) return found;
            if (typeof(T) == typeof(Sprite))
            {
                // Any path gives a sprite here, blank, named after the path and kept for that
                // path. Unity gives null for a sprite it cannot find.
                if (!sprites.TryGetValue(path, out Sprite s) || s == null) sprites[path] = s = new Sprite { name = path };
                return s as T;
            }
            // Any other type gives null unless the host registered an object for it. Unity loads
            // assets of every kind from a Resources folder.
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault()
                : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
        }

        internal static void Forget() { sprites.Clear(); }
    }
}
