/*
 * On an armor break, switches the role's camera to the ArmorBreak shot and calls EndArmorBreak
 * TIME_CLOSE_UP seconds later. Nothing happens without a camera manager or once the fight has
 * ended.
 */
using UnityEngine;

/// <summary>
/// 破霸体：镜头拉近被破的 Boss，短暂后恢复
/// </summary>
public static class ArmorBreak
{
    public const float TIME_CLOSE_UP = 1f;

    public static void OnBreak(RoleBase role)
    {
        if (role.cameraManager == null || GameInfo.isFightEnd)
            return;
        CameraManager camera = role.cameraManager;
        camera.SetCamera(CameraType.ArmorBreak, role);
        BaseISingleton<DelayActionManager>.I.DelayAction(camera.EndArmorBreak, TIME_CLOSE_UP);
    }
}
