// Stand-in for UnityEngine.Object, the base of every engine object: identity, Unity's null
// semantics for destroyed objects, Instantiate (copying a hierarchy with its components) and the
// deferred Destroy. Written from the game's callers; no engine source was used.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;
        private readonly int instanceId;
        private string objectName;
        internal bool destroyed;
        internal bool pendingDestroy;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return StandIn.Cloner.Instantiate(original, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)StandIn.Cloner.Instantiate(original, null);
        }

        /// <summary>Destroyed at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            StandIn.Host.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There is a single scene and no scene loads, so nothing needs to be kept.
        }
    }
}
