// Part of the Unity stand-in (not a Unity API): Unity's serialization rules as the scripts rely on
// them. Fields that Unity serializes (public or [SerializeField], of a serializable type) are copied
// by Instantiate, filled from JSON assets, and given empty values (strings, lists, arrays,
// [Serializable] classes) when a component or asset is created.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Serialization
    {
        /// <summary>
        /// Nested plain classes are cut off at this depth of 7, and deeper ones are left null,
        /// whereas Unity's serializer cuts off at a depth of ten.
        /// </summary>
        private const int MaxDepth = 7;
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields;
            if (fieldCache.TryGetValue(type, out fields))
                return fields;
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        continue;
                    if (IsSerializable(f.FieldType))
                        fields.Add(f);
                }
            }
            fieldCache[type] = fields;
            return fields;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        }

        private static bool IsPlainClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsValueType)
                return t.Namespace == "UnityEngine" || t.IsSerializable;
            Type element = ElementType(t);
            if (element != null)
                return (t.IsArray ? t.GetArrayRank() == 1 : true) && ElementType(element) == null && IsSerializable(element);
            return IsPlainClass(t);
        }

        /// <summary>Copies the serialized fields; references into the copied hierarchy are remapped.</summary>
        internal static void Copy(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, 0));
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A struct comes back as the same boxed value, so a list or class inside a serialized
            // struct is shared by original and copy, whereas Unity's Instantiate gives the copy
            // its own.
            if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
                return value;
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                IList source = (IList)value;
                IList copy = type.IsArray ? (IList)Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < source.Count; i++)
                {
                    object item = CopyValue(source[i], element, map, depth + 1);
                    if (type.IsArray)
                        copy[i] = item;
                    else
                        copy.Add(item);
                }
                return copy;
            }
            if (depth > MaxDepth)
                return null;
            object instance = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Fields(type))
                f.SetValue(instance, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
            return instance;
        }

        internal static void FillEmpty(object target)
        {
            FillEmpty(target, 0);
        }

        private static void FillEmpty(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type type = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string))
                        value = string.Empty;
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (IsList(type))
                        value = Activator.CreateInstance(type);
                    else if (IsPlainClass(type) && depth < MaxDepth)
                        value = Activator.CreateInstance(type, true);
                    f.SetValue(target, value);
                }
                if (value == null || depth >= MaxDepth)
                    continue;
                Type element = ElementType(type);
                if (element != null && IsPlainClass(element))
                {
                    foreach (object item in (IList)value)
                    {
                        if (item != null)
                            FillEmpty(item, depth + 1);
                    }
                }
                else if (IsPlainClass(type))
                {
                    FillEmpty(value, depth + 1);
                }
            }
        }
    }
}
