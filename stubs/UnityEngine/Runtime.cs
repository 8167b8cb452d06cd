// Stand-in for UnityEngine's small runtime classes: Time, Debug, Application, LayerMask, Input and
// Touch, and the inspector attributes that the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return StandIn.Host.DeltaTime; }
        }

        public static float time
        {
            get { return (float)StandIn.Host.Time; }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error with an "Error: " prefix rather than to the Unity console.
        /// </summary>
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>The folder that StandIn.Host.PersistentDataPath names.</summary>
        public static string persistentDataPath
        {
            get { return StandIn.Host.PersistentDataPath; }
        }
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField]
        private int m_Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            LayerMask result = new LayerMask();
            result.m_Mask = mask;
            return result;
        }

        /// <summary>The layer index that the project settings give the name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            return StandIn.ProjectSettings.NameToLayer(layerName);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Pointer and touches as the host sets them in StandIn.Host.</summary>
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return StandIn.Host.MousePosition; }
        }

        public static int touchCount
        {
            get { return StandIn.Host.Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return StandIn.Host.Touches[index];
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// These attributes drop their arguments, where Unity keeps them in public fields such as
    /// header, height, min, max and tooltip, so reading them back by reflection finds nothing here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
