/*
 * Main-role variant of a skill cell: UpdateUI decides from the SKILL_LV_DATA cap, the next-level
 * row of ListBaseSkillLv and, for unlearned skills, the ListBaseSkillOpen row whether the skill
 * can be learned or raised now, storing that in isCanUpgrade and the canUpgrade marker. Awake
 * wires pointer gestures so that an upgradable cell upgrades on release and previews on long
 * touch, while any other cell shows its info while pressed. OnUpgradeClick repeats the cap,
 * skill-point and level checks, then raises onLearn or onUpgrade; it relies on open and bSkillLv
 * left by the last UpdateUI.
 */
using UnityEngine;
using System;

public class HeroSkillCell_MainRole : UIDataController<User_skill>
{
    #region BOOKMARK [Variable]
    /// <summary>
    /// Raised with the cell and a copy of iconContainer's world position once every check in
    /// OnUpgradeClick passes.
    /// </summary>
    public System.Action<HeroSkillCell_MainRole, Vector3> onLearn;
    public System.Action<HeroSkillCell_MainRole, Vector3> onUpgrade;
    #endregion

    #region BOOKMARK [Inspector Field]
    [SerializeField]
    private UnityEngine.UI.Image icon;
    [SerializeField]
    private UnityEngine.UI.Text txtName;
    [SerializeField]
    private FollowObjDrag followDrag;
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
    private Base_skill_lv bSkillLv;
    private Base_skill_open open;
    public User_pet userPet;

    public bool isTeach;
    #endregion

    [SerializeField]
    private GameObject canUpgrade;
    public override void UpdateUI()
    {
        isTeach = false;
        Base_skill bs = Data.BSkill;

        if (red != null)
        {
            red.gameObject.SetActive(false);
        }

        // At or above the cap, only the level text is shown; canUpgrade is then hidden when
        // assigned.
        if (Data.lv + 1 > DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA,0))
        {
            // With a cap of 10, level 9 still takes the else branch (9 + 1 = 10), while level 10
            // arrives here.
            isCanUpgrade = false;
            if (canUpgrade != null) { canUpgrade.SetActive(false); }
            // Skills of type 3 show a bare L prefix; other types use localized text 12032 with the
            // level filled in.
            string skillLv = Data.BSkill.type != 3 ? Language.Get(12032, new string[] { Data.lv.ToString() }) : "L" + Data.lv;
            txtName.text = skillLv;            
            if (canUpgrade != null) { canUpgrade.SetActive(false); }
        }
        else
        {
            // The row for the next level of this skill's sort supplies roleLv, the role level
            // needed to reach that level.
            bSkillLv = DataPort.pet.ListBaseSkillLv.Find(d => d.lv == Data.lv + 1 && d.sort == Data.BSkill.sort);

            int userLv = userPet.lv;

            if (Data.lv == 0)
            {
                open = DataPort.pet.ListBaseSkillOpen.Find(d => d.sort == Data.BSkill.sort);
				if (open != null)
				{
                    // An unlearned skill is learnable when the user has at least one skill point
                    // and the role has reached the unlock level; if no unlock row exists,
                    // isCanUpgrade and the name text keep their previous values.
                    if (DataPort.user.GetUser().skillNum > 0 && open.lv <= userLv)
                    {
                        isCanUpgrade = true;
                        if (canUpgrade != null) { canUpgrade.SetActive(true); }
                    }
                    else
                    {
                        isCanUpgrade = false;
                        if (canUpgrade != null) { canUpgrade.SetActive(false); }
                    }

                    if (userLv >= open.lv)
                    {
                        txtName.text = "<color=#8b4f20>" + Language.Get(12033) + "</color>";
                    }
                    else
                    {
                        // The locked hint quotes roleLv from the level-1 row of this sort as the
                        // required level.
                        txtName.text = "<color=#db0000>" + Language.Get(12034, new string[] { bSkillLv.roleLv.ToString() }) + "</color>";
                    }
                }
            }
            else
            {
                string skillLv = Data.BSkill.type != 3 ? Language.Get(12032, new string[] { Data.lv.ToString() }) : "L" + Data.lv;
                txtName.text = skillLv;
                // When canUpgrade is not assigned, this branch leaves isCanUpgrade unchanged.
                if(canUpgrade != null)
                {
                    if (DataPort.user.GetUser().skillNum > 0 && bSkillLv.roleLv <= userLv)
                    {
                        isCanUpgrade = true;
                        canUpgrade.SetActive(true);
                    }
                    else
                    {
                        isCanUpgrade = false;
                        canUpgrade.SetActive(false);
                    }
                }
            }            
        }
        
        if (followDrag != null)
        {
            // Drag is limited to learned, unequipped skills whose type is not 5.
            followDrag.dragEnable = Data.lv != 0 && Data.equip == 0 && !(Data.BSkill.type == 5);
        }

        if (icon != null)
        {
            icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", bs.urlPic);
            if (Data.lv == 0)
            {
                Func.SetGrey(icon.gameObject,true);
            }
            else
            {
                Func.SetGrey(icon.gameObject,false);
            }
        }

        if (objIsEquipped != null && userPet.IsRole())
        {
            objIsEquipped.SetActive(Data.equip > 0);
        }
    }

    public void OnUpgradeClick()
    {
        // Uses >= against the cap, which rejects the same levels as UpdateUI's lv + 1 > cap test.
        if(Data.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA,0))
        {
            DataPort.tip.ViewSys(Language.Get(12035));
            return;
        }

        if (DataPort.user.GetUser().skillNum <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(12036));
            return;
        }
        // Level 0 means learning, gated by open.lv; higher levels are gated by the next row's
        // roleLv, and either shortfall shows tip 12037 with the needed level.
        if (Data.lv == 0)
        {
            if (userPet.lv >= open.lv)
            {
                if (onLearn != null)
                {
                    Vector3 v3 = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
                    onLearn(this, v3);
                }
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(12037, new string[] { open.lv.ToString() }));
            }
        }
        else
        {
            if (userPet.lv < bSkillLv.roleLv)
            {
                DataPort.tip.ViewSys(Language.Get(12037, new string[] { bSkillLv.roleLv.ToString() }));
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
        onUpgrade = null;
        onLearn = null;
        OnShowUserSkillInfo = null;
        OnHideUserSkillInfo = null;
    }


    #region 技能按钮按下提示技能描述
    public PointerAction pointerAction;
    public System.Action<User_skill, Vector3> OnShowUserSkillInfo;
    public System.Action OnHideUserSkillInfo;

    void Awake()
    {
        if (pointerAction != null)
        {
            // Releasing inside an upgradable cell upgrades it; any other release hides the info
            // panel.
            pointerAction.OnPointerInsideUpAction = () =>
            {
                if(isCanUpgrade)
                    OnUpgradeClick();
                else if (OnHideUserSkillInfo != null)
                    OnHideUserSkillInfo();
            };
            // A long touch previews info only for upgradable cells, since other cells already show
            // it on press down.
            pointerAction.OnPointerLongTouchAction = () =>
            {
                if (isCanUpgrade)
                {
                    Vector3 v3 = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
                    if (OnShowUserSkillInfo != null)
                        OnShowUserSkillInfo(Data, v3);
                }
            };
            pointerAction.OnPointerDownAction = () =>
            {
                if (!isCanUpgrade)
                {
                    Vector3 v3 = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
                    if (OnShowUserSkillInfo != null)
                        OnShowUserSkillInfo(Data, v3);
                }
            };
            // Leaving the cell or ending a long touch inside it hides the info panel.
            pointerAction.OnPointerExitAction = () =>
            {
                if (OnHideUserSkillInfo != null)
                    OnHideUserSkillInfo();
            };
            pointerAction.OnPointerLongTouchUpInsideAction = () =>
            {
                if (OnHideUserSkillInfo != null)
                    OnHideUserSkillInfo();
            };
        }
    }
    #endregion
    /// <summary>
    /// Written by UpdateUI and read by the pointer handlers at event time, so the gestures follow
    /// the latest refresh.
    /// </summary>
    private bool isCanUpgrade;
    private int coinNum;
}
