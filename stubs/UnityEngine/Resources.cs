// Stand-in for Unity's Resources (UnityEngine): text assets are read from the Resources folder
// beside the running program (<path>.xml, .txt, .json, ...); art (Sprite, Texture2D, AudioClip,
// AnimationClip, Font) loads as a blank placeholder named after the path. A path loads the same
// object each time.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly string[] sTextExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly Dictionary<(string, Type), Object> sLoaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            var key = (path, systemTypeInstance);
            if (sLoaded.TryGetValue(key, out var loaded) && loaded)
            {
                return loaded;
            }
            loaded = Create(path, systemTypeInstance);
            if (loaded != null)
            {
                loaded.name = path;
                sLoaded[key] = loaded;
            }
            return loaded;
        }

        /// <summary>The sub-assets at path; a placeholder sprite sheet holds one sprite.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var one = Load<T>(path);
            return one != null ? new[] { one } : new T[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here: the operation is only returned, whereas Unity frees the
            // assets no longer referenced.
            return new AsyncOperation();
        }

        private static Object Create(string path, Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                string file = FindTextFile(path);
                return file != null ? new TextAsset(File.ReadAllText(file)) : null;
            }
            // Art types never fail here, since a blank placeholder comes back even when no asset
            // exists at path, whereas Unity returns null for a missing asset.
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(64, 64);
            }
            if (type == typeof(Sprite))
            {
                return Sprite.Create(new Texture2D(64, 64) { name = path }, new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
            }
            if (type == typeof(AudioClip) || type == typeof(AnimationClip) || type == typeof(Font))
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            // Any other type, prefabs as GameObject among them, gives null here, where Unity would
            // load the asset at path.
            return null;
        }

        // Resources/<path>.<ext>, the first extension that exists; the name's case is not significant.
        private static string FindTextFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string directory = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            foreach (var extension in sTextExtensions)
            {
                if (File.Exists(full + extension))
                {
                    return full + extension;
                }
            }
            foreach (var extension in sTextExtensions)
            {
                foreach (var file in Directory.GetFiles(directory))
                {
                    if (string.Equals(Path.GetFileName(file), name + extension, StringComparison.OrdinalIgnoreCase))
                    {
                        return file;
                    }
                }
            }
            return null;
        }
    }
}
