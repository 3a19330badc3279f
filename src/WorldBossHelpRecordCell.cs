/*
 * Fills one row of the help log from a User_worldboss record. The row shows a pet icon chosen by
 * roleId at the record's level, the name, and a line built from the name plus localized text 50026
 * carrying the damage value. The icon opens the player's info tip by uid, while private chat and
 * flowers use the record's fid instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldBossHelpRecordCell : MonoBehaviour
{
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txtInfo;

    private User_worldboss userWorldBoss;
    private CommonCell commonCell;

    public void SetContent(User_worldboss _userWorldBossInvite)
    {
        userWorldBoss = _userWorldBossInvite;
        if (userWorldBoss != null)
        {
            Base_pet basePet = DataPort.pet.SelectFirstBase(userWorldBoss.roleId);
            // The icon cell is created once and kept for reuse when the row is refilled. The click
            // handler is attached only at creation, so it is not added twice.
            if (basePet != null && commonCell == null)
            {
                commonCell = CommonCell.Create(icon.transform);
                commonCell.onPointerClick += Click;
            }
            // If no base pet matches roleId on the first fill, commonCell is still null and the
            // row shows no icon.
            if (commonCell != null)
            {
                CommonCellData basePetData = new CommonCellData(basePet, 0);
                basePetData.lv = userWorldBoss.lv;
                commonCell.Data = basePetData;
                commonCell.setStar(false);
            }
            txt_name.text = userWorldBoss.name;
            // The name is prefixed to the localized text, which receives hurt as its single
            // argument.
            txtInfo.text = userWorldBoss.name + Language.Get(50026, new string[] { userWorldBoss.hurt.ToString() });
        }
    }
    private void Click(CommonCell item)
    {
        TipUserInfoVo tipData = new TipUserInfoVo();
        tipData.uid = userWorldBoss.uid.ToString();
        DataPort.tip.ViewUserInfo(tipData);
    }
    public void OnClickPrivateChat()
    {
        // 显示 私聊界面 朋友的ID 跟朋友的 名称
        DataPort.chat.AddPrivateChat(userWorldBoss.fid.ToString());
    }
    /// <summary>
    /// 发送鲜花
    /// </summary>
    public void OnClickSendFlower()
    {
        DataPort.social.SendFlowerPerson(userWorldBoss.fid.ToString(), () =>
        {
        });
    }
    /// <summary>
    /// Releases the icon cell together with the row.
    /// </summary>
    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}
