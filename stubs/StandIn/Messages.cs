// Part of the Unity stand-in (not a Unity API): finds and calls a MonoBehaviour's message methods
// (Awake, Start, Update, OnTriggerEnter2D, SendMessage targets) by name, whatever their access.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace StandIn
{
    internal static class Messages
    {
        private static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        private static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (cache.TryGetValue(key, out method))
                return method;
            for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        method = m;
                        break;
                    }
                }
            }
            cache[key] = method;
            return method;
        }

        /// <summary>Calls the method if the behaviour has one; exceptions reach the caller unwrapped.</summary>
        internal static void Send(MonoBehaviour behaviour, string name, object value)
        {
            MethodInfo method = Find(behaviour.GetType(), name);
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
