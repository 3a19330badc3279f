using UnityEngine;

/// <summary>
/// 角色外观：战斗中按宠物的时装换皮
/// </summary>
public class BodyPart : MonoBehaviour
{
    public string skin = "default";

    public void changeDressFight(User_pet pet)
    {
        Spine.Unity.SkeletonAnimator skeleton = GetComponentInChildren<Spine.Unity.SkeletonAnimator>();
        if (pet == null || skeleton == null)
            return;
        RoleBase role = GetComponentInParent<RoleBase>();
        if (role != null && role.Data != null && !string.IsNullOrEmpty(role.Data.spineSkin))
            skin = role.Data.spineSkin;
        skeleton.skeleton.SetSkin(skin);
    }
}
