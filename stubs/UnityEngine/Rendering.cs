// Stand-in for UnityEngine's rendering and asset classes. There is no renderer and no art here:
// renderers keep their sorting settings, the camera maps screen points orthographically, the
// animator records the state it was told to play, and fonts, sprites, clips and controllers are
// blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int width { get; set; }
        public int height { get; set; }
        public int depth { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;
        public RenderTexture targetTexture;

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        /// <summary>The first active, enabled camera of the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in StandIn.Host.gameObjects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled && !go.InTemplate)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>Screen pixels to world units, the screen centre on the camera; z adds the camera's z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screenPoint)
        {
            float unitsPerPixel = 2f * orthographicSize / pixelHeight;
            Vector3 p = transform.position;
            return new Vector3(p.x + (screenPoint.x - pixelWidth / 2f) * unitsPerPixel,
                p.y + (screenPoint.y - pixelHeight / 2f) * unitsPerPixel, p.z + screenPoint.z);
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(new Vector3(world.x, world.y, rect.position.z));
            return true;
        }
    }

    public class AnimationClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized]
        private AnimatorStateInfo state;

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state.stateName = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return state;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>No audio device: playing makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
    }
}
