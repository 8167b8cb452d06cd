// Stand-in for the Spine runtime (Spine, Spine.Unity): a SkeletonAnimation that records the
// animation it is told to play, and skeleton data whose animations have a name and a length. There
// is no skeleton art here: the host builds placeholder skeleton data with the animations' lengths.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }
    }

    public class SkeletonData
    {
        public readonly List<Animation> Animations = new List<Animation>();

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(a => a.Name == animationName);
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        private readonly SkeletonData skeletonData = new SkeletonData();

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return skeletonData;
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [SerializeField]
        private string animationName;

        public string AnimationName
        {
            get { return animationName; }
            set { animationName = value; }
        }
    }
}
