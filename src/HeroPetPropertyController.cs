/*
 * Shows the stats panel for one pet: name, level, stars, power, six rune slots, and the wear, rise
 * and foster actions. SetData is called by HeroPetProperty.SelectTab. It shows or hides the panel,
 * subscribes to rune and pet change events while shown and unsubscribes when hidden or destroyed,
 * and delays the model display by 0.3 seconds. UpdateUI takes the rune upgrade row for the pet's
 * next upgrade level and fills the six RunePropertyCell slots from it, then picks one rune button.
 * Wear and rise requests go through SocketController; their callbacks re-read the pet from
 * DataPort.pet, play effects and open the result view.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroPetPropertyController : UIViewController<User_pet> 
{
    [SerializeField] private HeroModel model;
    [SerializeField] private Text txtName;
    [SerializeField] private Text txtlv;
    [SerializeField] private Text txtPower;
    [SerializeField] private Button btnUpgrade;
    [SerializeField] private HeroExpProg expProg;
    [SerializeField] private StarImage star;
    [SerializeField] private StarImage starBg;
    [SerializeField] private Image CareerImg;
    [SerializeField] private Button btnWearRune;
    [SerializeField] private Button btnRiseRune;
    [SerializeField] private Button btnRiseRuneComplete;
    [SerializeField] private Sprite[] CareerSpr;
    [SerializeField] private RunePropertyCell[] runePropertyCell;
    [SerializeField] private Sprite[] addSprites;
    [SerializeField] private Outline outLine;
    [SerializeField] private HeroPetRuneAni heroPetRuneAni;
    [SerializeField] private HeroPetRuneTextAni heroPetRuneTextAni;
    [SerializeField] private GameObject[] buttonRise;
    [SerializeField] private QualityImage qualityImage;
    [SerializeField] private HeroPropertyInfoController heroPropertyInfoController;

    /// <summary>
    /// Filled lazily from Func.getPetColor and indexed by the pet's base quality.
    /// </summary>
    Color[] petColor;
    /// <summary>
    /// Snapshot of the pet's rune slots taken just before a wear request, compared in
    /// callBackWearRune to find the newly filled slots.
    /// </summary>
    string[] runeStrEff;
    /// <summary>
    /// Keeps the two event handlers from being added twice when SetData is called again while
    /// shown.
    /// </summary>
    bool isEvent = false;
    /// <summary>
    /// Row for the next upgrade level and the pet type, refreshed on each UpdateUI. Its runeIdList
    /// supplies the six slot rune ids.
    /// </summary>
    Base_runeUpgrade baseRuneUpgrade;
    /// <summary>
    /// Reset to null by SetData, then filled by the first UpdateUI. It lags baseRuneUpgrade so the
    /// rise animation plays with the rune list from before the rise.
    /// </summary>
    Base_runeUpgrade baseRuneUpgradeAni;//穿载单独出特效

    /// <summary>
    /// Carries the pre-rise property (set before the request) and the refreshed pet (set in the
    /// callback) into HeroPetRuneUpSucceed.
    /// </summary>
    HeroPetRuneUpData hprud = new HeroPetRuneUpData();
    /// <summary>
    /// Compared in OnHeroPetFosterHide so the model is only reassigned when grow has changed.
    /// </summary>
    int curGrow;// 用于升阶后更新模型

    /// <summary>
    /// Badge objects; only index 6 is used here, for the exp-bottle hint.
    /// </summary>
    [SerializeField] private GameObject[] red;

    protected override void OnBeforeShow()
    {

    }

    protected override void OnBeforeHide()
    {

    }

    public void SetData(User_pet _userPet,bool isShow)
    {
        // Hiding unsubscribes both events and clears the shared award field. Unsubscribing without
        // a matching subscribe is harmless for C# events.
        this.gameObject.SetActive(isShow);
        if (!isShow)
        {
            DataPort.rune.onValueChangedN -= OnValueChangedN;
            DataPort.pet.onValueChanged -= OnValueChanged;
            isEvent = false;
            Raids.awardNeed = string.Empty;
            return;
        }

        baseRuneUpgradeAni = null;
        Data = _userPet;
        curGrow = Data.grow;
        model.gameObject.SetActive(false);
        // Invoked by method name, so renaming setShowHero breaks it silently. The model stays
        // hidden until then.
        Invoke("setShowHero", 0.3f);
        if (isShow && !isEvent)
        {
            DataPort.rune.onValueChangedN += OnValueChangedN;
            DataPort.pet.onValueChanged += OnValueChanged;
            isEvent = true;
        }
    }

    /// <summary>
    /// Reacts only to changes for this pet's pid. The rise button state is computed from the held
    /// Data before it is replaced by the fresh copy.
    /// </summary>
    void OnValueChanged (User_pet obj)
    {
        if (obj.pid == this.Data.pid)
        {
            SetButtonRiseState(DataPort.pet.IsPetCanRiseUp(Data));
            Data = DataPort.pet.GetUserPetPID(this.Data.pid);
            if (HeroPetProperty.instance != null)
            {
                HeroPetProperty.instance.UpdateUIData();
            }
        }
    }

    /// <summary>
    /// Rebinds the six cells after a rune is worn or removed, using the baseRuneUpgrade row from
    /// the last UpdateUI. It assumes six cells and six runeIdList entries.
    /// </summary>
    void OnValueChangedN ()
    {
        // 移除或者佩戴符文刷新

        for (int i = 0; i < 6; i++)
        {
            runePropertyCell[i].addSprites = addSprites;
            runePropertyCell[i].heroPetPropertyController = this;
            if (runePropertyCell[i].callBackRefresh == null)
                runePropertyCell[i].callBackRefresh = WearOneRuneCB;

            runePropertyCell[i].UserPet = Data;
            runePropertyCell[i].BaseRune = DataPort.rune.SelectFirstBase(baseRuneUpgrade.runeIdList[i]);
        }
    }

    /// <summary>
    /// Hides all three buttons first, then shows exactly one. If enough runes are worn, grow 12 or
    /// below shows rise and above 12 shows complete; otherwise wear is shown.
    /// </summary>
    void ChangeBtnStatus()
    {
        btnWearRune.gameObject.SetActive(false);
        btnRiseRune.gameObject.SetActive(false);
        btnRiseRuneComplete.gameObject.SetActive(false);
        if (DataPort.rune.isCheckWearRuneEnough(Data))
        {
            if (baseRuneUpgrade.grow <= 12)
                btnRiseRune.gameObject.SetActive(true);
            else
                btnRiseRuneComplete.gameObject.SetActive(true);
        }
        else
            btnWearRune.gameObject.SetActive(true);
    }

    public void setShowHero()
    {
        model.Data = Data;
        model.gameObject.SetActive(true);
    }

    public override void UpdateUI()
    {
        Base_pet basePet = Data.BasePet;

        #region 背景色设置
        if (petColor == null)
            petColor = Func.getPetColor();
        // The quality value indexes petColor directly, so it must be within the color table.
        outLine.effectColor = petColor[basePet.quality];
        #endregion

        #region 名字 等级
        // Appends two spaces and "+N" only when upgrade is above 0; for example, upgrade 3 gives
        // the name followed by "  +3".
        txtName.text = basePet.name + (Data.upgrade > 0 ? "  +" + Data.upgrade : string.Empty);
        #endregion

        #region 属性
        Property pty = new Property(basePet, true);
        // Base stats scaled by the product of phaseUp and growUp, shown as the second set in the
        // info panel.
        Property pty2 = pty * (Data.BGrow.phaseUp * Data.BGrow.growUp);

        heroPropertyInfoController.UpdateUI(Data.Property, pty2);

        // 进阶->
        star.Grow = Data.grow;
        // Background stars show the highest star in the current phase, while star shows the
        // reached grow.
        starBg.Star = GetMaxStarByGrow(Data.grow);
        // Levels above PET_LV_MAX are displayed as the cap.
        txtlv.text = Data.lv <= GameConfig.PET_LV_MAX ? "L" + Data.lv.ToString() : "L" + GameConfig.PET_LV_MAX.ToString();

        // 经验条
        expProg.Data = Data;

        btnUpgrade.gameObject.SetActive(!Data.IsRole());

        CareerImg.sprite = CareerSpr[basePet.career];
        #endregion

        #region 符文
        // Looks up the row for the next upgrade: a pet at upgrade 2 reads row 3 for its type.
        baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(Data.upgrade + 1, basePet.type);
        // Only the first row after SetData is kept for animation; later refreshes leave it until a
        // rise completes.
        if (baseRuneUpgradeAni == null)
            baseRuneUpgradeAni = baseRuneUpgrade;

        for (int i = 0; i < 6; i++)
        {
            runePropertyCell[i].addSprites = addSprites;
            runePropertyCell[i].heroPetPropertyController = this;
            if (runePropertyCell[i].callBackRefresh == null)
                runePropertyCell[i].callBackRefresh = WearOneRuneCB;

            runePropertyCell[i].UserPet = Data;
            runePropertyCell[i].BaseRune = DataPort.rune.SelectFirstBase(baseRuneUpgrade.runeIdList[i]);
        }
        #endregion

        qualityImage.Quality = basePet.quality;
        //拥有的符文是否足5个
        ChangeBtnStatus();
        //升阶
        SetButtonRiseState(DataPort.pet.IsPetCanRiseUp(Data));

        //战力
        SetPetFightNum();
        SetRedMessage();
    }

    void SetRedMessage()
    {
        // 检查可用经验书：0
        List<User_item> listItem = DataPort.item.GetAllExpBottle();
        // Same exp-bottle rule as the host's growth badge, plus the open-function check.
        // Afterwards the host screen is refreshed as well.
        if (listItem.Count > 0 && Data.position > 0 && DataPort.user.Role.lv - Data.lv >= 5 && OpenFunc.IsOpen(BtnFuncCellType.y英雄升级))
        {
            red[6].SetActive(true);
        }
        else
        {
            red[6].SetActive(false);
        }
        if (HeroPetProperty.instance != null)
        {
            HeroPetProperty.instance.UpdateUIData();
        }
    }

    /// <summary>
    /// Given to each cell whose callBackRefresh is still null, so a refresh from a cell reruns the
    /// whole panel.
    /// </summary>
    void WearOneRuneCB()
    {
        UpdateUI();
    }

    /// <summary>
    ///  通过阶数获得最大星级
    /// </summary>
    /// <param name="grow"></param>
    /// <returns></returns>
    int GetMaxStarByGrow(int grow)
    {
        Base_grow bg1 = DataPort.pet.ListBaseGrow.Find((d) => { return d.grow == grow; });
        List<Base_grow> list = DataPort.pet.ListBaseGrow.FindAll((d) => { return d.phase == bg1.phase; });
        list.Sort((d1, d2) => { return d2.star.CompareTo(d1.star); });
        return list[0].star;
    }

    private void SetButtonRiseState(bool value)
    {
        // Only the first rise object is toggled.
        buttonRise[0].SetActive(value);
    }

    void SetPetFightNum()
    {
        // N0 adds group separators with no decimals, so 12345 shows as "12,345" under a
        // comma-grouping culture.
        this.txtPower.text = this.Data.FightPower.ToString("N0");
    }

    public void OpenExpAddView()
    {
        Raids.awardNeed = string.Empty;

        // At or above the level cap, a tip is shown and the exp view is not opened.
        if (this.Data.lv >= GameConfig.PET_LV_MAX)
        {
            DataPort.tip.ViewSys(Language.Get(13013, null, '#'));
            return;
        }

        // The view receives a copy of the pet, not the held instance.
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpExp", ViewState.Show, this.Data.Copy(), false, false, false);
    }

    /// <summary>
    /// 打开英雄培养界面
    /// </summary>
    public void OnClickFoster()
    {
        Raids.awardNeed = string.Empty;

        // Opens foster beside this panel. When its view enters state 1, OnHeroPetFosterHide
        // refreshes the pet. The model is hidden while foster is open.
        UIViewSwitcher.LoadToState(base.transform.parent, "HeroPetFoster", ViewState.Show, Data, true, false, false, delegate (GameObject o)
        {
            UIView x1 = o.GetComponent<UIView>();
            x1.stateTransform[1].callAfterEnterState.AddListener(OnHeroPetFosterHide);

            // 关闭纸片
            model.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 穿符文请求 可一次穿满
    /// </summary>
    public void OnClickWearRune()
    {
        Raids.awardNeed = string.Empty;

        // A wear request needs at least one cell that can take a rune.
        if (!CheckCanWear())
        {
            DataPort.tip.ViewSys(Language.Get(13014, null, '#'));
            return;
        }
        JsonData jd = new JsonData();
        jd["pid"] = this.Data.pid;
        // Snapshot taken before the request so the callback can compare old and new slots.
        runeStrEff = this.Data.rune;
        SocketController.api("Rune.EquipRune", jd, callBackWearRune);
    }

    bool CheckCanWear()
    {
        for (int i = 0; i < 6; i++)
            if (runePropertyCell[i].isCanWearRune()) 
                return true;
        return false;
    }

    /// <summary>
    /// 完成穿戴
    /// </summary>
    public void OnClickWearRuneComplete()
    {
        DataPort.tip.ViewSys(Language.Get(13015, null, '#'));
    }

    /// <summary>
    /// 请求穿符文回调 播放音效和特效
    /// </summary>
    /// <param name="obj"></param>
    void callBackWearRune(JsonData obj)
    {
        // Loops over the snapshot length. Each slot that was "0" before and is filled now gets
        // effect 0, returned to the pool after 1.67 seconds.
        int l = runeStrEff.Length;
        // 得到最新数据
        Data = DataPort.pet.GetUserPetPID(Data.pid);
        for (int i = 0; i < l; i++)
        {
            if (runeStrEff[i] == "0" && Data.rune[i] != "0")
            {
                GameObject go = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[0]) as GameObject;
                go.transform.parent = runePropertyCell[i].cellObj.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
            }
        }
        DarkTonic.MasterAudio.MasterAudio.PlaySound("wearRune");
    }

    /// <summary>
    /// 符文进阶
    /// </summary>
    public void OnClickRiseRune()
    {
        Raids.awardNeed = string.Empty;

        // Rise is the opposite case: it is refused while any cell can still be worn.
        if (CheckCanWear())
        {
            DataPort.tip.ViewSys(Language.Get(13016, null, '#'));
            return;
        }
        JsonData jd = new JsonData();
        jd["pid"] = this.Data.pid;
        // Captures the current property as the "before" values for the result view.
        hprud.pty = Data.Property;
        SocketController.api("Rune.RiseRune", jd, callBackRiseRune);
    }

    /// <summary>
    /// 符文进阶
    /// </summary>
    /// <param name="obj"></param>
    void callBackRiseRune(JsonData obj)
    {
        // 播放升级动画
        heroPetRuneAni.StarPlay(baseRuneUpgradeAni.runeIdList);
        heroPetRuneTextAni.StarPlay(baseRuneUpgradeAni.runeIdList);
        // The animations above use the rune list from before the rise; only after them does the
        // animation row move to the current one.
        baseRuneUpgradeAni = baseRuneUpgrade;

        // 得到最新数据
        Data = DataPort.pet.GetUserPetPID(Data.pid);

        // Effect 2 is placed on the model at z -20 and returned to the pool after 1.67 seconds.
        GameObject go = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[2]) as GameObject;
        go.transform.parent = model.gameObject.transform;
        go.transform.localPosition = new Vector3(0, 0, -20);
        go.transform.localScale = Vector3.one;
        go.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;

#region 符文升级后属性显示界面
        DarkTonic.MasterAudio.MasterAudio.PlaySound("ChouCardShow");
        hprud.userPet = Data;
        // The result view opens 0.8 seconds later and is invoked by method name.
        Invoke("ShowHeroUpSucceed", 0.8f);
#endregion
    }

    /// <summary>
    /// 英雄升级成功界面
    /// </summary>
    void ShowHeroUpSucceed()
    {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, 
            "HeroPetRuneUpSucceed", ViewState.Show, hprud, false, false, false);
    }

    void OnHeroPetFosterHide()
    {
        // Re-reads the pet after foster closes and only reassigns the model when grow has changed.
        User_pet tempUptPet = DataPort.pet.GetUserPetPID(Data.pid);
        model.gameObject.SetActive(true);
        if (curGrow != tempUptPet.grow)
        {
            curGrow = tempUptPet.grow;
            model.Data = tempUptPet;
        }
        Data = tempUptPet;
    }

    public void OnBeforeHidePropertyController()
    {
        model.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        hprud = null;
        baseRuneUpgrade = null;
        petColor = null;
        // Unsubscribes here too, in case the hide path in SetData never ran.
        DataPort.rune.onValueChangedN -= OnValueChangedN;
        DataPort.pet.onValueChanged -= OnValueChanged;
    }
}
