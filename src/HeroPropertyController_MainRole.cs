/*
 * Fills the main-role property panel from a User_pet: UpdateUI reads the pet's base config and
 * grow data to set name, career icon, bonus stats, stars, capped level, experience bar, fight
 * power, special title, rise button and model, then refreshes the red-dot paths. Awake publishes
 * the component through the static instance and OnDestroy clears it. The click handlers either
 * hide the model and swap this panel for another screen, or open a view on top and hook its first
 * state to shrink this panel to zero scale and its second state to restore the scale and set Data
 * to the user's role.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

//属性主界面
public class HeroPropertyController_MainRole : UIDataController<User_pet>
{
    [SerializeField]
    private HeroModel model;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtlv;
    [SerializeField]
    private Text[] txtProperty;
    [SerializeField]
    private HeroExpProg expProg;
    [SerializeField]
    private StarImage star;
    [SerializeField]
    private StarImage starBg;
    [SerializeField]
    private Sprite[] spr_career;
    [SerializeField]
    private Image img_Career;
    [SerializeField]
    private Image imgTitle;
    [SerializeField]
    private Text titleName;
    [SerializeField]
    private Text txtFight;
    [SerializeField]
    private GameObject[] buttonRise;//主角升级按钮和升级提示按钮

    /// <summary>
    /// Holds the most recently awakened panel; OnDestroy sets it back to null.
    /// </summary>
    public static HeroPropertyController_MainRole instance;

    /// <summary>
    /// Only the first element of buttonRise is toggled here; any other element keeps its inspector
    /// state.
    /// </summary>
    void SetButtonRiseState(bool value)
    {
        buttonRise[0].SetActive(value);
    }
    [SerializeField]
    private HeroPropertyInfoController heroPropertyInfoController;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }
    int beforeGrow = -1;
    public override void UpdateUI()
    {
        Base_pet pet = Data.BasePet;
        txtName.text = LanguageKit.GetLabel(pet.name);
        SetHeroCareer(pet.career);
        Property property = new Property(pet, true);
        // The bonus is a copy of the config-based Property multiplied by phaseUp times growUp, so
        // with phaseUp 2 and growUp 1.5 the copy is multiplied by 3.
        Property plusProperty = property.Copy() * (Data.BGrow.phaseUp * Data.BGrow.growUp);
        heroPropertyInfoController.UpdateUI(Data.Property, plusProperty);
        // The star widget shows the pet's current grow, while starBg shows the highest star
        // reachable within that grow's phase.
        star.Grow = beforeGrow = Data.grow;
        starBg.Star = GetMaxStarByGrow(Data.grow);

        // Levels above PET_LV_MAX are displayed as the cap: with a cap of 100, level 105 shows
        // L100.
        txtlv.text = Data.lv <= GameConfig.PET_LV_MAX ? "L" + Data.lv : "L" + GameConfig.PET_LV_MAX;
        expProg.Data = Data;

        txtFight.text = Data.FightPower.ToString("N0");
        SetSpecialTitle(DataPort.title.GetUserSpecialEquipTitle());
        SetButtonRiseState(DataPort.pet.IsPetCanRiseUp(Data));        
        model.Data = Data;
        model.SetHeroContainer(true);
        UpdateRedMessage();        
    }

    private void SetSpecialTitle(Base_title bt)
    {
        // With no equipped special title the text falls back to a red label and the image is
        // hidden by zero scale rather than deactivated, so its sprite is left as it was.
        if (bt != null)
        {
            titleName.text = "<color=#ffffff>" + bt.name + "</color>";
            imgTitle.transform.localScale = Vector3.one;
            imgTitle.sprite = LoadManager.GetBundleAsset<Sprite>("icon/title", bt.urlPic);
        }
        else
        {
            titleName.text = "<color=#ff0000>" + Language.Get(12031) + "</color>";
            imgTitle.transform.localScale = Vector3.zero;
        }
    }

    private bool _isSetCareer;
    private void SetHeroCareer(int career)
    {
        // The icon is assigned on the first call only; career is 1-based, so career 1 picks
        // spr_career[0], and later calls with another career leave the icon unchanged.
        if (!_isSetCareer)
        {
            img_Career.sprite = spr_career[career - 1];
            _isSetCareer = true;
        }
    }

    int GetMaxStarByGrow(int grow)
    {
        // Expects a Base_grow row for the given grow. All rows sharing its phase are sorted by
        // star descending and the first is taken: a phase whose rows have stars 1, 2 and 3 yields
        // 3.
        Base_grow growConfig = DataPort.pet.ListBaseGrow.Find(d => d.grow == grow);
        List<Base_grow> growConfigs = DataPort.pet.ListBaseGrow.FindAll(d => d.phase == growConfig.phase);
        growConfigs.Sort((d1, d2) => { return d2.star.CompareTo(d1.star); });
        return growConfigs[0].star;
    }

    #region 外部调用
    void DelayAddModel()
    {
        model.Data = Data;
    }

    //后新手引导，新手引导如果已完成，不会调用
    public void OnAfterShow()
    {
        model.SetHeroContainer(true);
    }

    //当升光界面显示时
    public void OnBeforeHidePropertyController()
    {
        model.gameObject.SetActive(false);
        if(HeroFosterController.Instance != null){
            MainController.CloseUI("HeroUpgradeFoster",false);
        }
    }

    //当英雄升能界面显示时
    public void OnBeforeHide()
    {
        model.gameObject.SetActive(false);
    }

    void OnHeroUpExpHide()
    {
        UpdateUI();
        UpdateRedMessage();
    }

    void UpdateRedMessage()
    {
        // Paths are refreshed from the deepest to the shortest, so each prefix such as role/bag or
        // role is updated after the paths beneath it.
        DataPort.redMessage.UpdateMessageByName("menu/ride/rise");
        DataPort.redMessage.UpdateMessageByName("role/ride");
        DataPort.redMessage.UpdateMessageByName("role/maid");
        DataPort.redMessage.UpdateMessageByName("role/property/title");
        DataPort.redMessage.UpdateMessageByName("role/property/grow");
        DataPort.redMessage.UpdateMessageByName("role/property");
        DataPort.redMessage.UpdateMessageByName("role/bag/material");
        DataPort.redMessage.UpdateMessageByName("role/bag/card");
        DataPort.redMessage.UpdateMessageByName("role/bag");
        DataPort.redMessage.UpdateMessageByName("role");
    }

    public void OpenPropertyDetailView()
    {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpPropDetail", ViewState.Show, Data);
    }

    public void OnClickOpenHeroUpgradeFoster()
    {
        // The foster view opens under this panel's parent with the role as data; its state 0 hides
        // this panel just before entering and its state 1 restores it after entering.
        UIViewSwitcher.LoadToState(transform.parent, "HeroUpgradeFoster", ViewState.Show, DataPort.user.Role, true, true, false, (o) =>
        {
            UIView view = o.GetComponent<UIView>();
            view.stateTransform[0].callBeforeEnterState.AddListener(() => { HideUI(); });
            view.stateTransform[1].callAfterEnterState.AddListener(OnOtherUIHide);
        });
    }
	
	void OnOtherUIHide(){
		transform.localScale=Vector3.one;
		Data=DataPort.user.Role;
	}
	
	void HideUI(){
		transform.localScale=Vector3.zero;
	}

    public void OnClickOpenTitle()
    {
        // The title red-dot record is reset to 0 first, then the title path and its two prefixes
        // are refreshed deepest first, before the title view opens on the front canvas.
        DataPort.redMessage.onUpdateTitleRec("role/property/title",0);
        DataPort.redMessage.UpdateMessageByName("role/property/title");
        DataPort.redMessage.UpdateMessageByName("role/property");
        DataPort.redMessage.UpdateMessageByName("role");
        MainController.OpenUI("title",UIController.instance.canvasFront.gameObject,"special",false,false,(o) => {
            UIView view = o.GetComponent<UIView>();
            view.stateTransform[0].callBeforeEnterState.AddListener(() => { HideUI(); });
            view.stateTransform[1].callAfterEnterState.AddListener(() => { OnOtherUIHide(); });
        });
    }

    public void OnClickOpenDress()
    {
		// Each of these four handlers hides the model, closes the HeroUpgradeMainRole UI and only
		// then opens its target screen with no parent or extra arguments.
		model.gameObject.SetActive(false);
		MainController.CloseUI("HeroUpgradeMainRole", false);
        MainController.OpenUI("DressUp",null,null,false,false,null);
    }

    public void OnClickOpenRide()
    {
		model.gameObject.SetActive(false);
		MainController.CloseUI("HeroUpgradeMainRole", false);
        MainController.OpenUI("RideDressUp",null,null,false,false,null);
    }

    public void OnClickOpenMaid()
    {
		model.gameObject.SetActive(false);
		MainController.CloseUI("HeroUpgradeMainRole", false);
        MainController.OpenUI("MaidLive2D",null,null,false,false,null);
    }
    
    public void OnClickOpenBag()
    {
		model.gameObject.SetActive(false);
		MainController.CloseUI("HeroUpgradeMainRole", false);
        MainController.OpenUI("Bag",null,null,false,false,null);
    }
    #endregion

    void OnDestroy()
    {
        instance = null;
    }
}
