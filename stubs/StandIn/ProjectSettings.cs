// Part of the Unity stand-in (not a Unity API): reads the project's settings file
// (ProjectSettings/ProjectSettings.json beside the program): the layer names and the layer pairs
// whose colliders ignore each other.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace StandIn
{
    internal static class ProjectSettings
    {
        private static List<string> layers;
        private static HashSet<long> ignored;

        private static void Load()
        {
            if (layers != null)
                return;
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectSettings", "ProjectSettings.json");
            JsonData data = JsonMapper.ToObject(File.ReadAllText(path));
            layers = new List<string>();
            foreach (JsonData layer in data["layers"])
                layers.Add((string)layer);
            ignored = new HashSet<long>();
            foreach (JsonData pair in data["ignoredLayerPairs"])
            {
                int a = layers.IndexOf((string)pair[0]), b = layers.IndexOf((string)pair[1]);
                ignored.Add(Key(a, b));
                ignored.Add(Key(b, a));
            }
        }

        private static long Key(int a, int b)
        {
            return ((long)a << 32) | (uint)b;
        }

        internal static int NameToLayer(string name)
        {
            Load();
            return string.IsNullOrEmpty(name) ? -1 : layers.IndexOf(name);
        }

        internal static bool IgnoresCollision(int layer1, int layer2)
        {
            Load();
            return ignored.Contains(Key(layer1, layer2));
        }
    }
}
