/*
 * Fills one invitation row from a User_worldboss_invite. The row shows a pet icon picked by roleId
 * at the inviter's level, the inviter's name, and the name followed by localized text 50027.
 * Clicking the icon opens the inviter's info tip. OnClickGoto opens the WorldBossReadyFight view
 * to join that inviter's fight.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldBossInviteCell : MonoBehaviour
{
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txtInfo;

    private User_worldboss_invite userWorldBossInvite;
    private CommonCell commonCell;

    public void SetContent(User_worldboss_invite _userWorldBossInvite)
    {
        userWorldBossInvite = _userWorldBossInvite;
        if (userWorldBossInvite != null)
        {
            Base_pet basePet = DataPort.pet.SelectFirstBase(userWorldBossInvite.roleId);
            // The icon cell is built at most once per row; if no pet matches roleId before it
            // exists, the row shows no icon.
            if (basePet != null && commonCell == null)
            {
                commonCell = CommonCell.Create(icon.transform);
                commonCell.onPointerClick += Click;
            }
            if (commonCell != null)
            {
                CommonCellData basePetData = new CommonCellData(basePet, 0);
                basePetData.lv = userWorldBossInvite.lv;
                commonCell.Data = basePetData;
                commonCell.setStar(false);
            }
            txt_name.text = userWorldBossInvite.name;
            txtInfo.text = userWorldBossInvite.name + Language.Get(50027);
        }
    }
    private void Click(CommonCell item)
    {
        TipUserInfoVo tipData = new TipUserInfoVo();
        tipData.uid = userWorldBossInvite.uid.ToString();
        DataPort.tip.ViewUserInfo(tipData);
    }
    /// <summary>
    /// 去前往
    /// </summary>
    public void OnClickGoto()
    {
        WorldBossReadyFightData fightData = new WorldBossReadyFightData();
        // The inviter's uid becomes fid. WorldBossReadyFight compares fid with the local uid, so
        // any other value takes the helper path: the helper slot is shown and WorldBoss.accept is
        // sent with this fid.
        fightData.fid = userWorldBossInvite.uid;
        MainController.OpenUI("WorldBossReadyFight", MainController.ContainerTop, fightData);
    }
    /// <summary>
    /// Releases the icon cell when the row is destroyed.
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
