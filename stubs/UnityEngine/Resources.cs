// Stand-in for UnityEngine.Resources (Unity engine): a ScriptableObject is read from Resources/<path>.json
// (fields included), a TextAsset from Resources/<path>.csv or .txt, and a prefab that the host registered under
// the path is returned as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>The host registers a prefab (or any asset) under the path the game loads it by.</summary>
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset))
            {
                GameObject go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            string file = Path.Combine(Folder, path);
            if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (string ext in new[] { ".csv", ".txt", ".json" })
                {
                    if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
                }
                return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".json"))
            {
                Object obj = (Object)JsonSerializer.Deserialize(File.ReadAllText(file + ".json"), type, AssetJson.Options);
                obj.name = Path.GetFileName(path);
                return obj;
            }
            return null;
        }
    }

    /// <summary>How an asset file is read: public fields included, enums by name, comments allowed.</summary>
    internal static class AssetJson
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() }
        };
    }
}
