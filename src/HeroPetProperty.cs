/*
 * Runs the tabbed detail screen for one hero pet. It reads its HeroPetData from UIViewPipeline,
 * shows the tab given by selectTab, and keeps three badge objects and a reset button up to date
 * with the pet. SelectTab drives four child panels. The property panel is always present; the
 * skill, god and fetter panels are instantiated under parentObj the first time their tab is
 * chosen, then kept and shown or hidden. The static instance lets HeroPetPropertyController call
 * UpdateUIData after pet changes. Show and hide work is done in OnBeforeShowC and OnBeforeHideC,
 * because the OnBeforeShow override is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroPetProperty : UIViewController<HeroPetData>
{
    /// <summary>
    /// Effect prefabs that HeroPetPropertyController reads through the static instance. Entry 0 is
    /// spawned on each newly filled rune slot, and entry 2 on the model after a rune rise.
    /// </summary>
    public GameObject[] preEff;

    /// <summary>
    /// Badge objects indexed by SetRedMessage. UpdateRedMessage drives index 0 (growth), 1 (skill)
    /// and 2 (god).
    /// </summary>
    [SerializeField] private GameObject[] redMessage;
    [SerializeField] private TabController tabController;
    [SerializeField] private HeroPetPropertyController heroPetPropertyController;
    /// <summary>
    /// These three panels stay null until their tab is first selected in SelectTab, and are reused
    /// after that.
    /// </summary>
    HeroSkillController heroSkillController;
    HeroPetGodController heroPetGodController;
    HeroPetFetterController heroPetFetterController;
    [SerializeField] private GameObject heroSkillControllerObj;
    [SerializeField] private GameObject heroPetGodControllerObj;
    [SerializeField] private GameObject heroPetFetterControllerObj;
    [SerializeField] private GameObject parentObj;
    [SerializeField] private Button btnReset;

    /// <summary>
    /// Row whose param is parsed as the minimum pet level at which the reset button appears.
    /// </summary>
    Base_revive baseRevive;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other classes null-check it before calling
    /// UpdateUIData.
    /// </summary>
    public static HeroPetProperty instance = null;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        // Loaded once per Awake. Its param is parsed with int.Parse every time the reset button is
        // evaluated, so a non-numeric param throws at that point.
        baseRevive = Singleton.Instance.DBH.SelectFirstDB<Base_revive>("base_revive", "id =" + 5, string.Empty);
    }

    protected override void OnBeforeShow()
    {
    }

    public void OnBeforeShowC()
    {
        // Data must be reloaded before SelectTab, because SelectTab passes Data.userPet to every
        // panel.
        Data = (HeroPetData)UIViewPipeline.Get("HeroPetProperty", false);
        SelectTab(Data.selectTab);
        // The tab controller counts from zero and selectTab counts from one, so selectTab 3
        // switches to tab index 2.
        tabController.OnSwitchTab(Data.selectTab - 1);
        // With a param of "30", the reset button shows for pet level 30 and above and hides at 29.
        btnReset.gameObject.SetActive(Data.userPet.lv >= int.Parse(baseRevive.param));
    }

    public void OnBeforeHideC()
    {
        // No panel matches index 0, so each already-created panel gets isShow false and hides.
        // Panels never created are left alone.
        SelectTab(0);
    }

    protected override void OnAfterShow()
    {
        // 引导监听
        WeakTip.onClickBtnNext(this.gameObject, "HeroPet" + Data.userPet.pid);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        UpdateRedMessage();
    }

    /// <summary>
    /// Lighter than OnBeforeShowC: it reloads Data and re-evaluates the reset button without
    /// touching tabs. HeroPetPropertyController calls it after pet changes, and so does the reset
    /// callback.
    /// </summary>
    public void UpdateUIData()
    {
        Data = (HeroPetData)UIViewPipeline.Get("HeroPetProperty", false);
        btnReset.gameObject.SetActive(Data.userPet.lv >= int.Parse(baseRevive.param));
    }

    public void UpdateRedMessage ()
    {
        // 判断可否可以穿符文
        if (DataPort.pet.IsCanEquipRune(Data.userPet) || DataPort.pet.IsPetCanRiseUp(Data.userPet))
        {
            SetRedMessage(0, true);
        }
        else if (OpenFunc.IsOpen(BtnFuncCellType.y英雄升级))
        {
            // 可吃经验书
            List<User_item> listItem = DataPort.item.GetAllExpBottle();
            // Needs at least one exp bottle, a placed pet (position above 0), and a role level at
            // least 5 above the pet. Role 40 with pet 35 shows the badge; pet 36 does not.
            if (listItem.Count > 0 && Data.userPet.position > 0 && DataPort.user.Role.lv - Data.userPet.lv >= 5)
            {
                SetRedMessage(0, true);
            }
            else
            {
                SetRedMessage(0, false);
            }
        }
        else
            SetRedMessage(0, false);

        // A gem badge takes precedence: the god and pet-god upgrade checks run only when the gem
        // check is false.
        if (OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵))
        {
            // 宝石
            if (DataPort.redMessage.CheckForHeroGemRedMessage(Data.userPet))
                SetRedMessage(2, true);
            else
            {
                // 神灵可升级
                bool isGodCanUpgrade = DataPort.pet.IsGodCanUpgrade(Data.userPet);
                // 圣灵可升级
                bool isPetGodCanUpgrade = DataPort.pet.IsPetGodCanUpgrade(Data.userPet);
                if (isGodCanUpgrade || isPetGodCanUpgrade)
                {
                    SetRedMessage(2, true);
                }
                else
                {
                    SetRedMessage(2, false);
                }
            }
        }
        else
            SetRedMessage(2, false);

        // 技能可升级
        if (DataPort.redMessage.CheckHeroSkillRedMessage(Data.userPet))
        {
            SetRedMessage(1, true);
        }
        else
        {
            SetRedMessage(1, false);
        }
    }

    /// <summary>
    /// Remembered so the reset callback can re-apply the same tab after the data reloads.
    /// </summary>
    int selectTab;
    public void SelectTab(int selectIndex)
    {
        selectTab = selectIndex;
        // The property panel is called on every switch and becomes visible only for index 1.
        heroPetPropertyController.SetData(Data.userPet, selectIndex == 1);

        // A panel is created when its tab is first chosen. After that it is called on every
        // switch, so it can hide itself when another tab is active.
        if (selectIndex == 2 || heroSkillController != null)
        {
            if (heroSkillController == null)
            {
                GameObject go = Instantiate<GameObject>(heroSkillControllerObj);
                go.transform.SetParent(parentObj.transform, false);
                heroSkillController = go.GetComponent<HeroSkillController>();
            }
            heroSkillController.SetData(Data.userPet, selectIndex == 2);
        }

        if (selectIndex == 3 || heroPetGodController != null)
        {
            if (heroPetGodController == null)
            {
                GameObject go = Instantiate<GameObject>(heroPetGodControllerObj);
                go.transform.SetParent(parentObj.transform, false);
                heroPetGodController = go.GetComponent<HeroPetGodController>();
            }
            heroPetGodController.SetData(Data.userPet, selectIndex == 3);
        }

        if (selectIndex == 4 || heroPetFetterController != null)
        {
            if (heroPetFetterController == null)
            {
                GameObject go = Instantiate<GameObject>(heroPetFetterControllerObj);
                go.transform.SetParent(parentObj.transform, false);
                heroPetFetterController = go.GetComponent<HeroPetFetterController>();
            }
            heroPetFetterController.SetData(Data.userPet, selectIndex == 4);
        }
    }

    public void OnClickReset()
    {
        // Opens ResetHero for this pet. When that view enters state 1, the screen reloads its data
        // and re-selects the remembered tab so every panel shows the reset pet.
        MainController.OpenUI("ResetHero", null, Data.userPet, false, false, delegate(GameObject o)
        {
            UIView x1 = o.GetComponent<UIView>();
            x1.stateTransform[1].callAfterEnterState.AddListener(delegate
            {
                this.UpdateUIData();
                this.SelectTab(this.selectTab);
            });
        });
    }

    public void OnClickCloseUI()
    {
        // Clears the shared award field before the screen closes, as the other actions in these
        // controllers do.
        Raids.awardNeed = string.Empty;
        MainController.CloseUI("HeroPetProperty", false);
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void SetRedMessage (int index,bool value)
    {
        // Index must be within redMessage; UpdateRedMessage uses 0 to 2.
        redMessage[index].SetActive(value);
    }

}
