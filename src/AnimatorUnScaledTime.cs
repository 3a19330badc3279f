/*
 * Switches every Animator under a GameObject, inactive children included, between unscaled-time
 * and physics-step updating. Both calls ignore a null object.
 */
using UnityEngine;

/// <summary>
/// 暂停/慢镜头中仍按真实时间播放的动画
/// </summary>
public static class AnimatorUnScaledTime
{
    public static void Add(GameObject go)
    {
        if (go == null)
            return;
        Animator[] animators = go.GetComponentsInChildren<Animator>(true);
        for (int i = 0; i < animators.Length; i++)
            animators[i].updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    public static void Remove(GameObject go)
    {
        if (go == null)
            return;
        Animator[] animators = go.GetComponentsInChildren<Animator>(true);
        for (int i = 0; i < animators.Length; i++)
            animators[i].updateMode = AnimatorUpdateMode.AnimatePhysics;
    }
}
