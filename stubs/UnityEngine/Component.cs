// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject. MonoBehaviour
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) are sent by the stand-in's frame
// loop in StandIn.Host; coroutines are stepped there too.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized]
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                StandIn.Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool awoken;
        [NonSerialized]
        internal bool started;
        [NonSerialized]
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine up to its first yield now, then on from the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The owner's active state is not checked, so this stub starts the routine even on an
            // inactive GameObject, where Unity refuses to start it.
            Coroutine coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines)
                c.done = true;
            coroutines.Clear();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            // Unity names a new ScriptableObject with an empty string and calls its Awake and
            // OnEnable, while this stub names it after its type and calls neither.
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            StandIn.Serialization.FillEmpty(asset);
            asset.name = type.Name;
            return asset;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine; yields null (next frame) and WaitForSeconds are understood.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal double resumeTime;
        internal int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get { return StandIn.Host.FrameCount >= resumeFrame && StandIn.Host.Time + 1e-6 >= resumeTime; }
        }

        internal void Step()
        {
            if (done)
                return;
            if (!routine.MoveNext())
            {
                done = true;
                owner.coroutines.Remove(this);
                return;
            }
            // Only WaitForSeconds delays past the next frame, so any other yielded value resumes
            // after one frame, whereas Unity waits for a yielded Coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeFrame = StandIn.Host.FrameCount + 1;
            resumeTime = wait != null ? StandIn.Host.Time + wait.seconds : 0;
        }
    }
}
