// Stand-in for Unity's engine (UnityEngine): assets from the shipped Resources folder, and placeholder art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Finds assets by path under the Resources folder beside the build, asking any added loaders
    /// first.
    /// </summary>
    public static class Resources
    {
        private static readonly List<Func<string, Type, Object>> _Loaders = new List<Func<string, Type, Object>>();

        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // For plug-ins: a loader answers a path and the wanted type (null for Load(path)), or null.
        public static void AddLoader(Func<string, Type, Object> loader) { _Loaders.Add(loader); }

        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // Loaders first; then text files as TextAsset; missing Sprite/Texture2D is a blank
        // placeholder named after its path; anything else missing is null.
        private static Object Load(string path, Type type)
        {
            foreach (Func<string, Type, Object> loader in _Loaders)
            {
                Object found = loader(path, type);
                if ((object)found != null)
                {
                    return found;
                }
            }
            string name = Path.GetFileName(path);
            if (type == null || type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in new[] { ".txt", ".json", ".bytes", ".sql" })
                {
                    string file = Path.Combine(Root, path + extension);
                    if (File.Exists(file))
                    {
                        return new TextAsset(File.ReadAllText(file)) { name = name };
                    }
                }
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }
            if (type == typeof(Texture2D))
            {
                return new Texture2D(1, 1) { name = name };
            }
            return null;
        }

        // What Load<T> gives for each file in the folder path.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            string folder = Path.Combine(Root, path);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    T asset = Load<T>(path + "/" + Path.GetFileNameWithoutExtension(file));
                    if ((object)asset != null)
                    {
                        found.Add(asset);
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Does nothing here, whereas Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Unloads nothing; the returned operation is only a new object.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public sealed class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }

        /// <summary>
        /// Only checks that there are bytes; unlike Unity, no image is decoded.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
    }
}
