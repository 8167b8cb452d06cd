// Part of the Unity stand-in (not a Unity API): Object.Instantiate. The whole hierarchy is copied
// with its components and their serialized fields; references inside the hierarchy point at the
// copies. The copy is live: its behaviours wake (Awake, OnEnable) when it is active.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            if (source == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.Copy(original, asset, new Dictionary<Object, Object>());
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CopyObject(source, map, sources);
            copy.name = source.name + "(Clone)";
            foreach (Component c in sources)
                Serialization.Copy(c, map[c], map);
            if (parent != null)
                copy.transform.SetParent(parent, false);
            if (copy.activeInHierarchy && !copy.InTemplate)
                Host.ActiveChanged(copy, false);
            return map[original];
        }

        private static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.activeSelf;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            sources.Add(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component target = (Component)Activator.CreateInstance(c.GetType(), true);
                Host.Attach(copy, target);
                map[c] = target;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyObject(child.gameObject, map, sources);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }
    }
}
