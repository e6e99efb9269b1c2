// Stand-in for the Spine runtime (Spine, Spine.Unity): skeletons keep the animations set on their tracks and draw nothing.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name;
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
    }

    public class Skeleton
    {
        public void SetToSetupPose() { }
    }

    public class AnimationState
    {
        List<TrackEntry> mTracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any name is accepted and gets a fresh Animation in this stub, unlike Spine, which
            // throws when the skeleton data has no animation of that name.
            while (mTracks.Count <= trackIndex)
            {
                mTracks.Add(null);
            }
            mTracks[trackIndex] = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop };
            return mTracks[trackIndex];
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < mTracks.Count ? mTracks[trackIndex] : null;
        }

        public void ClearTracks() { mTracks.Clear(); }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        Skeleton mSkeleton = new Skeleton();
        AnimationState mState = new AnimationState();

        public Skeleton skeleton { get { return mSkeleton; } }
        public AnimationState state { get { return mState; } }
    }

    public class SkeletonGraphic : UnityEngine.MonoBehaviour
    {
        AnimationState mState = new AnimationState();

        public AnimationState AnimationState { get { return mState; } }
    }
}
