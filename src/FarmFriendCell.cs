/*
 * Shows one friend row in the farm friend list. Assigning `UserFarmFriends` fills in the name,
 * level, VIP, role icon and a status icon. `gotoFriends` opens that friend's farm and clears the
 * status flags stored on the friend object.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;
// 农场好友 cell
public class FarmFriendCell : MonoBehaviour
{
    [SerializeField]
    private Text name;
    [SerializeField]
    private Text userLv;
    [SerializeField]
    private Text vip;

    [SerializeField]
    private Sprite[] tipIconSprite;
    [SerializeField]
    private Image tipIcon;

    // 角色角色小头图标
    [SerializeField]
    private GameObject roleIcon;

    private Friend userFarmFriends;

    private CommonCell commonCell;

    private Base_pet basePet;

    /// <summary>
    /// Assigning a friend rebuilds the whole row at once through `setPro`.
    /// </summary>
    public Friend UserFarmFriends
    {
        get
        {
            return this.userFarmFriends;
        }
        set
        {
            this.userFarmFriends = value;
            this.setPro();
        }
    }

    public void setPro()
    {
        this.basePet = DataPort.pet.SelectFirstBase(this.userFarmFriends.roleId);
        // The role icon cell is created once and then reused by swapping its data.
        if (this.commonCell == null)
        {
            commonCell = CommonCell.Create(this.roleIcon.transform, this.basePet);
        }
        else {
            commonCell.Data = new CommonCellData(this.basePet);
        }
        name.text = this.userFarmFriends.name;
        userLv.text = "等级 " + userFarmFriends.lv;
        this.vip.text = userFarmFriends.vip.ToString();
        this.tipIcon.gameObject.SetActive(true);
        // The water flag wins over first visit, and `tipIconSprite` needs at least two entries.
        // With neither flag set, the icon is hidden.
        if (this.userFarmFriends.isWater)
        {
            this.tipIcon.sprite = this.tipIconSprite[0];
        }
        else if (this.userFarmFriends.isFirstVisit)
        {
            this.tipIcon.sprite = this.tipIconSprite[1];
        }
        else
        {
            this.tipIcon.gameObject.SetActive(false);
        }
    }

    public void gotoFriends()
    {
        // Nothing happens when this friend's farm is already showing.
        if ((Farm.instance.farmPlant.curGotoFriendId == null || Farm.instance.farmPlant.curGotoFriendId.uid != this.userFarmFriends.uid)) // 切换到另外一个好友农场的时 点击当前好友地块不会有操作响应
        {
            Farm.instance.farmPlant.gotoFriends(this.userFarmFriends);
            this.tipIcon.gameObject.SetActive(false);
            // Only one flag is cleared per visit, first-visit first. A friend with both flags set
            // keeps `isWater` until the next visit.
            if (this.userFarmFriends.isFirstVisit)
            {
                userFarmFriends.isFirstVisit = false;
            }
            else
            {
                this.userFarmFriends.isWater = false;
            }
        }
    }
}
