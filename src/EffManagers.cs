/*
 * Static helpers that take an effect instance from the pool and prepare it. Every overload ends in
 * Setup, which returns null when the pool gave nothing, flips the effect to the owner's facing and
 * can attach it to follow the owner.
 */
using UnityEngine;
using Effect;

/// <summary>
/// 2D 特效：从特效池创建，按拥有者朝向翻转
/// </summary>
public static class EffManagers
{
    public static EffectController Create2dEffect(int id, Transform owner, bool faceOwner, bool follow = false)
    {
        return Create2dEffect(id, owner, owner.position, owner.rotation, faceOwner, follow);
    }

    public static EffectController Create2dEffect(int id, Transform owner, Vector3 position, Quaternion rotation, bool faceOwner, bool follow = false)
    {
        GameObject go = BaseISingleton<EffectManager>.I.Create(id, position, rotation);
        return Setup(go, owner, position, faceOwner, follow);
    }

    public static EffectController Create2dEffect(string ownerKey, int id, Transform owner, Vector3 position, Quaternion rotation, bool faceOwner)
    {
        // This overload records ownerKey on the instance, which starts under the pool root, and
        // only then moves it to the given position and rotation.
        GameObject go = BaseISingleton<EffectManager>.I.Create(ownerKey, id);
        if (go != null)
        {
            go.transform.position = position;
            go.transform.rotation = rotation;
        }
        return Setup(go, owner, position, faceOwner, false);
    }

    static EffectController Setup(GameObject go, Transform owner, Vector3 position, bool faceOwner, bool follow)
    {
        if (go == null)
            return null;
        EffectController controller = go.GetComponent<EffectController>();
        if (faceOwner && owner != null)
            Process2dEffectRotation(controller.m_Transform, owner);
        if (follow && owner != null)
            controller.SetTarget(owner, position - owner.position);
        return controller;
    }

    /// <summary>
    /// 2D 里朝向只看 x 缩放的正负
    /// </summary>
    public static void Process2dEffectRotation(Transform effect, Transform reference)
    {
        Vector3 scale = effect.localScale;
        // lossyScale is used so that a flip on a parent also counts. The effect's own x magnitude
        // is kept.
        scale.x = Mathf.Abs(scale.x) * (reference.lossyScale.x < 0 ? -1 : 1);
        effect.localScale = scale;
    }
}
