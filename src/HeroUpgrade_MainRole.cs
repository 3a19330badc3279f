/*
 * Hosts the main role's upgrade screen, which has three pages: property, equipment and skills.
 * Each page is a controller created once from its prefab under LoadContainer and found again
 * through its static instance. onBeforeEnter hides every page and resets to the property tab.
 * OnAfterEnter then opens the page stored in the view pipeline, or the property page, binds it to
 * the role and refreshes the red-dot state. SwitchPage moves between pages by showing one and
 * hiding the others, while OnBeforeHide, OnAfterHide and OnDestroy hide or destroy them. The
 * property page is hidden by scaling it to zero, and the other two by deactivating their objects.
 */
using DORVILIO.Walk;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class HeroUpgrade_MainRole : MonoBehaviour
{
    public GameObject[] redMessage;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the skill tip is parented to this instance's
    /// transform.
    /// </summary>
    public static HeroUpgrade_MainRole instance;
    [SerializeField]
    private TabController tabController;
    /// <summary>
    /// Page shown now; SwitchPage compares against it so that the page already shown is not opened
    /// again.
    /// </summary>
    private HeroUpgradeOpenType openType;
    [SerializeField]
    private TipSkillInfo tipSkillInfo;
    /// <summary>
    /// Tip created on first use and reused after that; OnDestroy destroys it together with this
    /// panel.
    /// </summary>
    private TipSkillInfo tipSkillInfoInstnce;
    [SerializeField]
    private RectTransform LoadContainer;
    [SerializeField]
    private GameObject container;
    [SerializeField]
    private HeroPropertyController_MainRole prefHeroPropertyController;
    [SerializeField]
    private HeroEquipController prefHeroEquip;
    [SerializeField]
    private HeroSkillControllerMainRole prefHeroSkillController;

    public void OnShowSkillInfo(User_skill obj, Vector3 v)
    {
        TipSkillInfoVo vo = new TipSkillInfoVo();
        vo.uSkill = obj;
        vo.position = v;
        if (this.tipSkillInfoInstnce == null)
        {
            // Created only on the first call; later calls reuse the same tip and only show new
            // content.
            this.tipSkillInfoInstnce = UnityEngine.Object.Instantiate<TipSkillInfo>(this.tipSkillInfo);
            // Passing false keeps the prefab's local layout rather than keeping its world position
            // under the new parent.
            this.tipSkillInfoInstnce.transform.SetParent(instance.transform, false);
        }
        this.tipSkillInfoInstnce.Show(vo);
    }

    private void Awake()
    {
        instance = this;
    }

    public void OnHideSkillInfo()
    {
        if (this.tipSkillInfoInstnce != null)
        {
            this.tipSkillInfoInstnce.Hide();
        }
    }

    public void onBeforeEnter()
    {
        if (HeroPropertyController_MainRole.instance != null)
        {
            // The property page is hidden by zero scale rather than by deactivation, so its object
            // stays active while out of sight.
            HeroPropertyController_MainRole.instance.transform.localScale = Vector3.zero;
        }
        if (HeroEquipController.instance != null)
        {
            HeroEquipController.instance.gameObject.SetActive(false);
        }
        if (HeroSkillControllerMainRole.Instance != null)
        {
            HeroSkillControllerMainRole.Instance.gameObject.SetActive(false);
        }
        // Every entry starts on the property page unless OnAfterEnter finds another page stored in
        // the pipeline.
        this.openType = HeroUpgradeOpenType.PROPERTY;
        this.tabController.OnSwitchTab((int) this.openType);
    }

    public void OnAfterEnter()
    {
        // A stored page must unbox to int. If nothing is stored, the page set in onBeforeEnter
        // stays.
        object obj2 = UIViewPipeline.Get("HeroUpgradeMainRole", true);
        if (obj2 != null)
        {
            this.openType = (HeroUpgradeOpenType) ((int) obj2);
        }
        switch (this.openType)
        {
            case HeroUpgradeOpenType.PROPERTY:
                // Either branch leaves the page visible and bound to the current role: a new
                // instance is made from the prefab, or the existing one is restored to full scale.
                if (HeroPropertyController_MainRole.instance == null)
                {
                    HeroPropertyController_MainRole role = UnityEngine.Object.Instantiate<HeroPropertyController_MainRole>(this.prefHeroPropertyController);
                    role.transform.SetParent(this.LoadContainer.transform, false);
                    role.Data = DataPort.user.Role;
                }
                else
                {
                    HeroPropertyController_MainRole.instance.transform.localScale = Vector3.one;
                    HeroPropertyController_MainRole.instance.Data = DataPort.user.Role;
                }
                this.openType = HeroUpgradeOpenType.PROPERTY;
                break;

            case HeroUpgradeOpenType.EQUIP:
                if (HeroEquipController.instance == null)
                {
                    HeroEquipController controller = UnityEngine.Object.Instantiate<HeroEquipController>(this.prefHeroEquip);
                    controller.transform.SetParent(this.LoadContainer.transform, false);
                    controller.Data = DataPort.user.Role;
                }
                else
                {
                    HeroEquipController.instance.gameObject.SetActive(true);
                    HeroEquipController.instance.Data = DataPort.user.Role;
                }
                this.openType = HeroUpgradeOpenType.EQUIP;
                // The equipment and skill pages advance the tutorial step when they open; the
                // property page does not.
                Teach.StepNext(-1, -1);
                break;

            case HeroUpgradeOpenType.SKILL:
                if (HeroSkillControllerMainRole.Instance == null)
                {
                    HeroSkillControllerMainRole lManager = UnityEngine.Object.Instantiate<HeroSkillControllerMainRole>(this.prefHeroSkillController);
                    lManager.transform.SetParent(this.LoadContainer.transform, false);
                    lManager.Data = DataPort.user.Role;
                }
                else
                {
                    HeroSkillControllerMainRole.Instance.gameObject.SetActive(true);
                    HeroSkillControllerMainRole.Instance.Data = DataPort.user.Role;
                }
                this.openType = HeroUpgradeOpenType.SKILL;
                Teach.StepNext(-1, -1);
                break;
        }
        // The tab bar is synced after the page is chosen, so it matches the page that is actually
        // shown.
        this.tabController.OnSwitchTab((int) this.openType);
        this.UpdateRedMessage();
        ControllerNode.onOpenUI("HeroUpgradeMainRole");
        WeakTip.onClickBtnNext(base.gameObject, "MainRole");
    }

    public void SetPanel(bool value)
    {
        this.container.SetActive(value);
    }

    public void OnAfterHide()
    {
        if (HeroPropertyController_MainRole.instance != null)
        {
            HeroPropertyController_MainRole.instance.transform.localScale = Vector3.zero;
        }
        if (HeroEquipController.instance != null)
        {
            HeroEquipController.instance.gameObject.SetActive(false);
        }
        if (HeroSkillControllerMainRole.Instance != null)
        {
            HeroSkillControllerMainRole.Instance.gameObject.SetActive(false);
        }
        // Resets to the property tab so that the next entry starts there.
        this.openType = HeroUpgradeOpenType.PROPERTY;
        this.tabController.OnSwitchTab((int) this.openType);
    }

    private void UpdateRedMessage()
    {
        // Paths are refreshed from the deepest entries up to their parents, ending with the root
        // role entry.
        DataPort.redMessage.UpdateMessageByName("role/equip/strengthen", null);
        DataPort.redMessage.UpdateMessageByName("role/equip/stone", null);
        DataPort.redMessage.UpdateMessageByName("role/property/title", null);
        DataPort.redMessage.UpdateMessageByName("role/equip/refine", null);
        DataPort.redMessage.UpdateMessageByName("role/equip", null);
        DataPort.redMessage.UpdateMessageByName("role/upgradeSkill", null);
        DataPort.redMessage.UpdateMessageByName("role/property/grow", null);
        DataPort.redMessage.UpdateMessageByName("role/property", null);
        DataPort.redMessage.UpdateMessageByName("role/maid", null);
        DataPort.redMessage.UpdateMessageByName("role", null);
    }

    public void OnClickClose()
    {
        WeakTip.NextStep("XXOOa", false);
        Teach.StepNext(-1, -1);
        MainController.CloseUI("HeroUpgradeMainRole", false);
    }

    public void OnBeforeHide()
    {
        // The property page gets its own hide callback and the equipment page's hero model is
        // turned off. Then the property and skill pages are hidden, while the equipment object
        // stays active until OnAfterHide.
        ControllerNode.onCloseUI("HeroUpgradeMainRole");
        if (HeroPropertyController_MainRole.instance != null)
        {
            HeroPropertyController_MainRole.instance.OnBeforeHidePropertyController();
        }
        if (HeroEquipController.instance != null)
        {
            HeroEquipController.instance.SetHeroModel(false);
        }
        if (HeroPropertyController_MainRole.instance != null)
        {
            HeroPropertyController_MainRole.instance.transform.localScale = Vector3.zero;
        }
        if (HeroSkillControllerMainRole.Instance != null)
        {
            HeroSkillControllerMainRole.Instance.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Destroys the tip and each page controller that exists, so none of them outlives this
        // panel.
        if (this.tipSkillInfoInstnce != null)
        {
            UnityEngine.Object.Destroy(this.tipSkillInfoInstnce.gameObject);
        }
        instance = null;
        if (HeroPropertyController_MainRole.instance != null)
        {
            UnityEngine.Object.Destroy(HeroPropertyController_MainRole.instance.gameObject);
        }
        if (HeroEquipController.instance != null)
        {
            UnityEngine.Object.Destroy(HeroEquipController.instance.gameObject);
        }
        if (HeroSkillControllerMainRole.Instance != null)
        {
            UnityEngine.Object.Destroy(HeroSkillControllerMainRole.Instance.gameObject);
        }
    }

    public void SwitchPage(int page)
    {
        // Asking for the page already shown does nothing, and the tutorial step does not advance
        // either.
        if ((int) this.openType != page)
        {
            switch (page)
            {
                // Page 0 is property, 1 is equipment and 2 is skills. Any other value that differs
                // from the current page changes nothing but still advances the tutorial step.
                case 0:
                    if (HeroPropertyController_MainRole.instance == null)
                    {
                        HeroPropertyController_MainRole role = UnityEngine.Object.Instantiate<HeroPropertyController_MainRole>(this.prefHeroPropertyController);
                        role.transform.SetParent(this.LoadContainer.transform, false);
                        role.Data = DataPort.user.Role;
                    }
                    else
                    {
                        HeroPropertyController_MainRole.instance.transform.localScale = Vector3.one;
                        HeroPropertyController_MainRole.instance.Data = DataPort.user.Role;
                    }
                    if (HeroEquipController.instance != null)
                    {
                        HeroEquipController.instance.gameObject.SetActive(false);
                    }
                    if (HeroSkillControllerMainRole.Instance != null)
                    {
                        HeroSkillControllerMainRole.Instance.gameObject.SetActive(false);
                    }
                    this.openType = HeroUpgradeOpenType.PROPERTY;
                    break;

                case 1:
                    if (HeroEquipController.instance == null)
                    {
                        HeroEquipController controller2 = UnityEngine.Object.Instantiate<HeroEquipController>(this.prefHeroEquip);
                        controller2.transform.SetParent(this.LoadContainer.transform, false);
                        controller2.Data = DataPort.user.Role;
                    }
                    else
                    {
                        HeroEquipController.instance.gameObject.SetActive(true);
                        HeroEquipController.instance.Data = DataPort.user.Role;
                    }
                    if (HeroPropertyController_MainRole.instance != null)
                    {
                        HeroPropertyController_MainRole.instance.transform.localScale = Vector3.zero;
                    }
                    if (HeroSkillControllerMainRole.Instance != null)
                    {
                        HeroSkillControllerMainRole.Instance.gameObject.SetActive(false);
                    }
                    this.openType = HeroUpgradeOpenType.EQUIP;
                    break;

                case 2:
                    if (HeroSkillControllerMainRole.Instance == null)
                    {
                        HeroSkillControllerMainRole role3 = UnityEngine.Object.Instantiate<HeroSkillControllerMainRole>(this.prefHeroSkillController);
                        role3.transform.SetParent(this.LoadContainer.transform, false);
                        role3.Data = DataPort.user.Role;
                    }
                    else
                    {
                        HeroSkillControllerMainRole.Instance.gameObject.SetActive(true);
                        HeroSkillControllerMainRole.Instance.Data = DataPort.user.Role;
                    }
                    if (HeroPropertyController_MainRole.instance != null)
                    {
                        HeroPropertyController_MainRole.instance.transform.localScale = Vector3.zero;
                    }
                    if (HeroEquipController.instance != null)
                    {
                        HeroEquipController.instance.gameObject.SetActive(false);
                    }
                    this.openType = HeroUpgradeOpenType.SKILL;
                    break;
            }
            Teach.StepNext(-1, -1);
        }
    }
}
