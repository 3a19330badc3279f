/*
 * Contract for a Spine skeleton driver exposing its Skeleton, a LateUpdate call, and three events
 * raised at local, world and complete stages of bone updates.
 */
using UnityEngine;

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation skeletonRenderer);

    public interface ISkeletonAnimation
    {
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;

        void LateUpdate();

        Skeleton Skeleton { get; }
    }
}
