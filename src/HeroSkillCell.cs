/*
 * Shows one skill of a pet in a list cell and turns an upgrade press into an onLearn or onUpgrade
 * callback. UpdateUI loads the unlock row for the skill's sort from the base_skill_open table and
 * the level-up row for the next level, then sets texts, cost, button visibility, drag, grey icon
 * and equipped marker. OnUpgradeClick reuses the unlock row and the cost from the last UpdateUI,
 * so userPet and Data must be set and UpdateUI run before a click.
 */
using UnityEngine;
using System;

public class HeroSkillCell : UIDataController<User_skill>
{
    #region BOOKMARK [Variable]
    /// <summary>
    /// Both callbacks receive the cell and a copy of iconContainer's world position, taken at click
    /// time.
    /// </summary>
    public System.Action<HeroSkillCell, Vector3> onLearn;
    public System.Action<HeroSkillCell, Vector3> onUpgrade;
    #endregion

    #region BOOKMARK [Inspector Field]
    [SerializeField]
    private UnityEngine.UI.Image icon;
    [SerializeField]
    private UnityEngine.UI.Text txtInfo;
    [SerializeField]
    private UnityEngine.UI.Text txtName;
    [SerializeField]
    private UnityEngine.UI.Text txtSkillInfo;
    [SerializeField]
    private UnityEngine.UI.Text txtCost;
    [SerializeField]
    private FollowObjDrag followDrag;
    [SerializeField]
    private UnityEngine.UI.Button btnUpgrade;
    [SerializeField]
    private UnityEngine.UI.Text txtBtnUpgrade;
    [SerializeField]
    private Material greyMat;
    [SerializeField]
    private GameObject objIsEquipped;
    [SerializeField]
    private GameObject objIsNew;
    [SerializeField]
    private GameObject red;
    #endregion

    public Transform iconContainer;

    #region BOOKMARK [性能属性]
    private bool isLvFull;
    private Base_skill_open bSkillOpen;
    private Base_skill_lvup baseSkillLvUp;
    public User_pet userPet;

    public bool isTeach;
    #endregion
    [SerializeField]
    private UnityEngine.UI.Text txtOpen;

    [SerializeField]
    private UnityEngine.UI.Text txt_lv;

    public override void UpdateUI()
    {
        isTeach = false;
		Base_skill bs = Data.BSkill;
        // The unlock row is chosen by skill sort and by owner kind: type 0 when userPet is the
        // role, 1 otherwise.
        bSkillOpen = Singleton.Instance.DBH.SelectFirstDB<Base_skill_open>("base_skill_open", "`sort`=" + bs.sort + " AND `type`=" + (userPet.IsRole() ? 0 : 1));
        baseSkillLvUp = DataPort.pet.ListBaseSkillLvUp.Find(d => d.lv == Data.lv + 1);

        if (red != null)
        {
            red.gameObject.SetActive(false);
        }

        txtOpen.text = string.Empty;
        txt_lv.text = "L" + Data.lv;
        if (bSkillOpen != null)
        {
            txtName.text = bs.name;
            txtSkillInfo.text = Language.Get(182, new string[] { Data.CD.ToString("f0") });
            txtInfo.text = Data.Info;

            // Covers levels from 1 up to one below SKILL_LV_DATA (default 1): with a cap of 10,
            // levels 1 to 9 show a cost and an upgrade button, while levels 0 and 10 take the else
            // branch.
            if (Data.lv < DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA,1) && Data.lv > 0)
            {
                txtCost.gameObject.SetActive(true);

                // skillCost holds one comma-separated cost per skill sort: with 100,250,400 and
                // sort 2, costNum becomes 250.
                string[] ss = baseSkillLvUp.skillCost.ToArray(',');
                string cost = ss[Data.BSkill.sort - 1];
                costNum = int.Parse(cost);
                txtCost.text = costNum.ToString("N0");

                txtBtnUpgrade.text = Language.Get(33);
                isLvFull = false;
                btnUpgrade.gameObject.SetActive(true);
                ((RectTransform)btnUpgrade.transform).SetAnchorPositionY(24);

				if (objIsNew != null)
				{ 
                    objIsNew.SetActive(false); 
                }
            }
            else
            {
                // Locked and capped skills both hide the button; only a locked one (level 0) gets
                // the red hint naming the star of the grow whose value equals the unlock row's lv.
                Base_grow baseGrow = DataPort.pet.ListBaseGrow.Find(d=>d.grow == bSkillOpen.lv);                
                if (Data.lv == 0)
                {
                    txtOpen.text = "<color=#db0000>" + Language.Get(13021, new string[] { DataPort.pet.GetStarInfo(baseGrow.grow.ToString()) }) + "</color>";
                }
                isLvFull = true;
                btnUpgrade.gameObject.SetActive(false);
                if (objIsNew != null)
                { objIsNew.SetActive(false); }
            }
        }

        if (followDrag != null)
        {
            // Only a learned skill that is not equipped can be dragged.
            followDrag.dragEnable = Data.lv != 0 && Data.equip == 0;
        }

        if (icon != null)
        {
            icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", bs.urlPic);
            if (Data.lv == 0)
            {
                Func.SetGrey(icon.gameObject, true);
            }
            else
            {
                Func.SetGrey(icon.gameObject, false);
            }
        }

        if (objIsEquipped != null && userPet.IsRole())
        {
            objIsEquipped.SetActive(Data.equip > 0);
        }
    }

    /// <summary>
    /// Set only by the cost branch of UpdateUI, so it keeps its previous value when that branch
    /// does not run.
    /// </summary>
    private int costNum = 0;
    public void OnUpgradeClick()
    {
        // The pet's level must exceed the skill's level: a level-20 pet cannot raise a level-20
        // skill.
        if (userPet.lv <= Data.lv)
        {
            DataPort.tip.ViewSys(Language.Get(13022));
            return;
        }

        // Learning needs a skill at level 0 and a pet at or above the unlock level; every other
        // case goes to the upgrade path, which needs a skill point and gold of at least costNum.
        if (Data.lv == 0 && userPet.lv >= bSkillOpen.lv)
        {
            if (onLearn != null)
            {
                Vector3 v3 = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
                onLearn(this, v3);
            }
        }
        else
        {
            if (DataPort.user.GetUser().skillCount <= 0)
            {
                DataPort.tip.ViewSys(Language.Get(13023));
                return;
            }

            if (DataPort.user.data.gold < costNum)
            {
                DataPort.tip.ViewSys(Language.Get(65));
                return;
            }

            if (onUpgrade != null)
            {
                Vector3 v3 = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
                onUpgrade(this, v3);
            }
        }
    }

    void OnDestroy()
    {
        bSkillOpen = null;
        baseSkillLvUp = null;
        onUpgrade = null;
        onLearn = null;
    }
}
