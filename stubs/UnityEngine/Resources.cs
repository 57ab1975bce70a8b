// Stand-in for Unity 4's UnityEngine.Resources and TextAsset: assets loaded by path from the Resources folder beside the build.
// .csv/.txt give a TextAsset, .prefab a blank placeholder prefab, .mat a Material, .png a Texture2D, .wav/.ogg an AudioClip.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A loaded material, texture or clip here is a blank object with no data from its file, unlike
    /// Unity, which loads the asset's contents.
    /// </summary>
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
                return asset;
            string folder = Path.Combine(Host.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder))
                return null;
            foreach (string file in Directory.GetFiles(folder, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != name)
                    continue;
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".csv":
                    case ".txt":
                        asset = new TextAsset { text = File.ReadAllText(file) };
                        break;
                    case ".prefab":
                        asset = Host.LoadPrefab(name);
                        break;
                    case ".mat":
                        asset = new Material();
                        break;
                    case ".png":
                        asset = new Texture2D();
                        break;
                    case ".wav":
                    case ".ogg":
                        asset = new AudioClip();
                        break;
                    default:
                        continue;
                }
                asset.name = name;
                loaded[path] = asset;
                return asset;
            }
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            // Only the first matching file is loaded, whatever its type, and null comes back if
            // that one is the wrong type, unlike Unity, which looks for an asset of the asked
            // type.
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (Object asset in loaded.Values)
                if (type.IsInstanceOfType(asset))
                    found.Add(asset);
            foreach (GameObject go in Host.AllObjects())
            {
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded here; the operation is done at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }
}
