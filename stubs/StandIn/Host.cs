// The host side of the Unity stand-in (not a Unity API): the frame loop that the host drives, the
// scene's object lists, the deferred destroys, prefab registration, the persistent data folder and
// the pointer and touches. Unity itself cannot run here; example/ and tests/ play its part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Object> pending = new List<Object>();
        private static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
        private static string persistentDataPath;

        public static int FrameCount { get; private set; }
        public static double Time { get; private set; }
        public static float DeltaTime { get; private set; }
        public static Vector3 MousePosition { get; set; }
        public static readonly List<Touch> Touches = new List<Touch>();

        /// <summary>Application.persistentDataPath: by default a folder beside the program.</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                    persistentDataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set { persistentDataPath = value; }
        }

        /// <summary>A new, empty prefab template that Resources.Load finds under the path. Objects
        /// below a template run no Awake, Start or Update; Instantiate gives live copies.</summary>
        public static GameObject NewPrefab(string resourcePath)
        {
            GameObject template = new GameObject(Path.GetFileName(resourcePath));
            template.isTemplate = true;
            Resources.prefabs[resourcePath] = template;
            return template;
        }

        /// <summary>Runs one frame: Start of new behaviours, Update, coroutines, tweens, 2D physics,
        /// then the deferred destroys.</summary>
        public static void RunFrame(float deltaTime)
        {
            FrameCount++;
            DeltaTime = deltaTime;
            Time += deltaTime;
            MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runnable(b) && !b.started)
                {
                    b.started = true;
                    Messages.Send(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runnable(b) && b.started)
                    Messages.Send(b, "Update", null);
            }
            foreach (MonoBehaviour b in behaviours)
            {
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (Live(b) && c.Ready)
                        c.Step();
                }
            }
            DG.Tweening.Tween.StepAll(deltaTime);
            // 2D physics steps once per frame, after Update, coroutines and tweens, using the
            // frame's delta, unlike Unity, which steps it at fixed intervals before Update.
            Physics2D.Step(deltaTime);
            for (int i = delayed.Count - 1; i >= 0; i--)
            {
                if (Time + 1e-6 >= delayed[i].Value)
                {
                    ScheduleDestroy(delayed[i].Key, 0f);
                    delayed.RemoveAt(i);
                }
            }
            while (pending.Count > 0)
            {
                Object obj = pending[0];
                pending.RemoveAt(0);
                DestroyNow(obj, true);
            }
        }

        /// <summary>Clears the scene between runs: every object, prefab, asset, tween and timer.</summary>
        public static void Clear()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.transform.parent == null)
                    DestroyNow(go, false);
            }
            gameObjects.Clear();
            components.Clear();
            pending.Clear();
            delayed.Clear();
            Touches.Clear();
            MousePosition = Vector3.zero;
            FrameCount = 0;
            Time = 0;
            DeltaTime = 0;
            Resources.prefabs.Clear();
            Resources.assets.Clear();
            PlayerPrefs.Unload();
            DG.Tweening.Tween.Clear();
            Physics2D.Clear();
        }

        internal static IEnumerable<T> LiveComponents<T>() where T : Component
        {
            foreach (Component c in components.ToArray())
            {
                T t = c as T;
                if (t != null && Live(t))
                    yield return t;
            }
        }

        /// <summary>In the scene, active, and not destroyed or about to be.</summary>
        internal static bool Live(Component c)
        {
            if (c.destroyed || c.pendingDestroy || !c.gameObject.activeInHierarchy)
                return false;
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.gameObject.pendingDestroy)
                    return false;
                if (t.parent == null && t.gameObject.isTemplate)
                    return false;
            }
            return true;
        }

        private static bool Runnable(MonoBehaviour b)
        {
            return b.awoken && b.enabled && Live(b);
        }

        internal static void Attach(GameObject go, Component component)
        {
            component.owner = go;
            go.components.Add(component);
            components.Add(component);
        }

        /// <summary>AddComponent on a live, active object wakes the new behaviour at once.</summary>
        internal static void Added(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (b != null && component.gameObject.activeInHierarchy && !component.gameObject.InTemplate)
                Wake(b);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake", null);
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
                Messages.Send(b, "OnEnable", null);
        }

        /// <summary>Wakes or disables the behaviours below an object whose active state changed.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive || go.InTemplate)
                return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(!isActive))
            {
                if (isActive)
                    Wake(b);
                else if (b.transform == go.transform || IsActiveBelow(b.transform, go.transform))
                    Disable(b);
            }
        }

        private static bool IsActiveBelow(Transform t, Transform top)
        {
            for (; t != top; t = t.parent)
            {
                if (!t.gameObject.activeSelf)
                    return false;
            }
            return true;
        }

        private static void Disable(MonoBehaviour b)
        {
            b.StopAllCoroutines();
            if (b.awoken && b.enabled)
                Messages.Send(b, "OnDisable", null);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || !b.gameObject.activeInHierarchy || b.gameObject.InTemplate)
                return;
            Messages.Send(b, b.enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                delayed.Add(new KeyValuePair<Object, double>(obj, Time + delay));
            }
            else if (!obj.pendingDestroy)
            {
                obj.pendingDestroy = true;
                pending.Add(obj);
            }
        }

        private static void DestroyNow(Object obj, bool sendMessages)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                if (sendMessages && go.activeInHierarchy)
                    go.SetActive(false);
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject, sendMessages);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c, sendMessages);
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                gameObjects.Remove(go);
            }
            else if (component != null && !(component is Transform))
            {
                MonoBehaviour b = component as MonoBehaviour;
                if (b != null && sendMessages && b.awoken && b.enabled && b.gameObject.activeInHierarchy)
                    Messages.Send(b, "OnDisable", null);
                DestroyComponent(component, sendMessages);
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool sendMessages)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                b.StopAllCoroutines();
                if (b.awoken)
                {
                    try
                    {
                        Messages.Send(b, "OnDestroy", null);
                    }
                    catch (Exception e)
                    {
                        if (sendMessages)
                            throw;
                        Console.Error.WriteLine("OnDestroy during Clear: " + e.Message);
                    }
                }
            }
            c.destroyed = true;
            components.Remove(c);
        }
    }
}
