// Stand-in for UnityEngine.Resources and PlayerPrefs. Load finds the prefabs that the host
// registered (StandIn.Host.NewPrefab), ScriptableObject assets in Resources/<path>.json beside the
// program, text assets, and blank placeholders for art (fonts, sprites, clips, controllers).
// PlayerPrefs are kept in a file under Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml" };

        private static string Root
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// Without a type, this stub looks only for GameObjects, so other asset types at the path
        /// give null, unlike Unity, whose untyped Load returns an asset of any type.
        /// </summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && prefabs.TryGetValue(path, out prefab))
                return prefab;
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (assets.TryGetValue(key, out asset))
                return asset;
            string file = Path.Combine(Root, path);
            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
            {
                if (!File.Exists(file + ".json"))
                    return null;
                asset = ScriptableObject.CreateInstance(systemTypeInstance);
                asset.name = Path.GetFileName(path);
                assets[key] = asset;
                StandIn.JsonAssets.Fill(asset, JsonMapper.ToObject(File.ReadAllText(file + ".json")), 0);
                StandIn.Serialization.FillEmpty(asset);
                return asset;
            }
            if (systemTypeInstance == typeof(TextAsset))
            {
                foreach (string extension in textExtensions)
                {
                    if (File.Exists(file + extension))
                        asset = new TextAsset(File.ReadAllText(file + extension));
                }
            }
            else if (systemTypeInstance == typeof(Font) || systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(AudioClip)
                || systemTypeInstance == typeof(RuntimeAnimatorController))
            {
                // Any path gives a fresh blank font, sprite, clip or controller here, even with no
                // file behind it, where Unity returns null for a missing asset.
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
            }
            if (asset != null)
            {
                asset.name = path;
                assets[key] = asset;
            }
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        private static string loadedFrom;
        private static JsonData values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static JsonData Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path) ? JsonMapper.ToObject(File.ReadAllText(path)) : new JsonData();
                    values.SetJsonType(JsonType.Object);
                }
                return values;
            }
        }

        private static void Save()
        {
            File.WriteAllText(FilePath, Values.ToJson());
        }

        internal static void Unload()
        {
            values = null;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.ContainsKey(key) && Values[key].IsInt ? (int)Values[key] : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each set writes the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.ContainsKey(key) && Values[key].IsString ? (string)Values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values = new JsonData();
            values.SetJsonType(JsonType.Object);
            Save();
        }
    }
}
