// Part of the Unity stand-in (not a Unity API): fills a ScriptableObject asset from its JSON file.
// Fields are matched by name (public and [SerializeField]); lists, arrays, nested [Serializable]
// classes, enums by name, Vector2/Vector3/Color as objects, and references to other assets by
// their Resources path.
using System;
using System.Collections;
using System.Reflection;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class JsonAssets
    {
        /// <summary>
        /// Depth only grows as it is passed down; no nesting limit applies, unlike Unity's
        /// serializer, which stops at ten nested levels.
        /// </summary>
        internal static void Fill(object target, JsonData data, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                if (data.ContainsKey(f.Name))
                    f.SetValue(target, Convert(data[f.Name], f.FieldType, depth));
            }
        }

        private static object Convert(JsonData data, Type type, int depth)
        {
            // A JSON null leaves the field null, even for a nested [Serializable] class, which
            // Unity's serializer would fill with a new instance instead.
            if (data == null)
                return null;
            if (type == typeof(string))
                return data.IsString ? (string)data : data.ToJson();
            if (type == typeof(bool))
                return (bool)data;
            if (type.IsEnum)
                return data.IsString ? Enum.Parse(type, (string)data) : Enum.ToObject(type, (int)data);
            if (type.IsPrimitive)
                return System.Convert.ChangeType(data.IsInt ? (int)data : data.IsLong ? (long)data : (double)data, type);
            if (type == typeof(LayerMask))
                return (LayerMask)(int)data;
            if (typeof(Object).IsAssignableFrom(type))
                return Resources.Load((string)data, type);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, data.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < data.Count; i++)
                {
                    object item = Convert(data[i], element, depth + 1);
                    if (type.IsArray)
                        list[i] = item;
                    else
                        list.Add(item);
                }
                return list;
            }
            object instance = Activator.CreateInstance(type, true);
            if (type.IsValueType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (data.ContainsKey(f.Name))
                        f.SetValue(instance, Convert(data[f.Name], f.FieldType, depth + 1));
                }
                return instance;
            }
            Fill(instance, data, depth + 1);
            return instance;
        }
    }
}
