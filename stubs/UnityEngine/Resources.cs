// Stand-in for UnityEngine.Resources (Unity engine): a ScriptableObject is read from Resources/<path>.json
// (its serialized fields, as Unity reads an asset), a TextAsset from Resources/<path>.csv or .txt, and a prefab
// that the host registered under the path is returned as it is. Inside an asset file, a field that holds another
// asset (ScriptableObject, Component or GameObject) is either written inline or given as the path of that asset;
// a component read from a file is kept on an object outside every scene, as a prefab asset is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        /// <summary>Assets read from files, by path: each is read once and then shared, as Unity keeps one asset.</summary>
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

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
            bool component = typeof(Component).IsAssignableFrom(type);
            if ((typeof(ScriptableObject).IsAssignableFrom(type) || component) && File.Exists(file + ".json"))
            {
                if (!loaded.TryGetValue(path, out asset))
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json"), AssetJson.DocumentOptions))
                    {
                        asset = AssetJson.Read(doc.RootElement, type, Path.GetFileName(path));
                    }
                    if (component) asset = ((Component)asset).gameObject;
                    loaded[path] = asset;
                }
                GameObject go = asset as GameObject;
                if (go != null) return component ? go.GetComponent(type) : null;
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            return null;
        }
    }

    /// <summary>
    /// How an asset file is read: the serialized fields (public or [SerializeField]) by name, enums by name,
    /// comments allowed. A field of an asset type (ScriptableObject, Component, GameObject) holds either the
    /// asset inline (an object) or the path that Resources.Load finds it by (a string).
    /// </summary>
    internal static class AssetJson
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new JsonStringEnumConverter(), new AssetConverter() }
        };

        public static readonly JsonDocumentOptions DocumentOptions = new JsonDocumentOptions
        {
            CommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        /// <summary>
        /// A new asset of that type with the fields the element gives. A component is put on a new object that
        /// belongs to no scene: it never wakes and no scene load or new start destroys it.
        /// </summary>
        public static Object Read(JsonElement element, Type type, string name)
        {
            Object asset;
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject holder = new GameObject(name);
                holder.SetActive(false);
                EngineLoop.Unregister(holder);
                asset = holder.AddComponent(type);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    JsonElement value;
                    if (element.TryGetProperty(f.Name, out value)) f.SetValue(asset, value.Deserialize(f.FieldType, Options));
                }
            }
            return asset;
        }

        /// <summary>Reads a field of an asset type: null, a path, or the asset inline.</summary>
        private class AssetConverter : JsonConverterFactory
        {
            public override bool CanConvert(Type type)
            {
                return typeof(Object).IsAssignableFrom(type);
            }

            public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(Reader<>).MakeGenericType(type));
            }

            private class Reader<T> : JsonConverter<T> where T : Object
            {
                public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
                {
                    if (reader.TokenType == JsonTokenType.Null) return null;
                    if (reader.TokenType == JsonTokenType.String)
                    {
                        string path = reader.GetString();
                        T found = Resources.Load(path, type) as T;
                        if (found == null) Debug.LogError("The asset '" + path + "' (" + type.Name + ") is not in Resources");
                        return found;
                    }
                    using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
                    {
                        return (T)AssetJson.Read(doc.RootElement, type, type.Name);
                    }
                }

                public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
                {
                    throw new NotSupportedException("Assets are only read");
                }
            }
        }
    }
}
