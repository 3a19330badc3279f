/*
 * Fills each send flower cell, giving it the friend info and the update callback before
 * SetContent, which reads the friend's uid.
 */
using UnityEngine;

public class SocialSendFlowerMiddle : DataListController<Base_flower>
{
    public SocialBLL.SocialFriendInfo data;

    public SocialSendFlowerController socialSendFlowerController;

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        SocialSendFlowerCell component = cell.GetComponent<SocialSendFlowerCell>();
        component.updateData = UpdateData;
        component.socialFriendInfo = data;
        component.SetContent(dataList[i]);
    }

    /// <summary>
    /// Re-assigns the same friend info to the linked controller, if one is set.
    /// </summary>
    private void UpdateData()
    {
        if (socialSendFlowerController != null)
        {
            socialSendFlowerController.Data = data;
        }
    }
}
