/*
 * Runs the hero list screen. It fills a grid of HeroPetCard cells from the sorted pet list, shows
 * combat power against the next power-award level, and routes card clicks. OnBeforeShowN
 * subscribes to pet changes and loads the shared HeroPetData, reopening the property view when
 * that data already holds a pet; BeforeHideEnter and OnDestroy unsubscribe. A recruited card opens
 * the property view and an unrecruited one sends a synthesis request, while OnClickUpdateFight
 * submits the total power and SliderPlayer animates one bar fill per level gained.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DORVILIO.Walk;

/// <summary>
/// 宠物 战力界面
/// </summary>
public class HeroPetController : GridDataListController<HeroPetCardSort>
{
    #region 字段
    [SerializeField]
    private UISliderController uiSliderContorller;
    [SerializeField]
    private Text fightLv;
    [SerializeField]
    private Text fightLvProgress;
    [SerializeField]
    private Text fightTipTop;
    [SerializeField]
    private Text fightTipPro;
    [SerializeField]
    private GameObject fightTipObj;
    [SerializeField]
    private GameObject animatorImage;
    [SerializeField]
    private GameObject animatorImage2;
    [SerializeField]
    private Button updateFightPower;
    [SerializeField]
    private Button btnFight;
    [SerializeField]
    private GameObject objCard;
    private HeroPetCard curHeroPetCard;

    private Base_power_award basePowerAward;
    private Base_power_award basePowerAwardNext;
    /// <summary>
    /// Levels gained by the last power update; it is set in the server callback and read by
    /// SliderPlayer.
    /// </summary>
    int playNum = 0;
    /// <summary>
    /// Cached on the first property-view open, so the hide listener is added only once.
    /// </summary>
    private UIView uiView;
    /// <summary>
    /// The level before the update request; SliderPlayer advances it to label each filled bar.
    /// </summary>
    private int curFightlv;
    private XorInt curAllFight = 0;
    /// <summary>
    /// Shared with the property view: it holds the selected pet and the tab index.
    /// </summary>
    private HeroPetData heroPetData;
    #endregion


    protected override void Awake()
    {
        base.Awake();

        // The tip starts hidden; PointerDownTip and PointerUpTip toggle it only once a current
        // award row has been loaded.
        fightTipObj.SetActive(false);
    }

    public void OnBeforeShowN() {
        // Paired with the removals in BeforeHideEnter and OnDestroy.
        DataPort.pet.onPetNewChanged += onPetNewChanged;

        heroPetData = (HeroPetData)UIViewPipeline.Get("HeroPet", true);
        DORVILIO.Walk.ControllerNode.onOpenUI("HeroPet");
        UpdateUI(true);
        WeakTip.onClickBtnNext(this.gameObject, "HeroPetAwake");

        // Carried-over data with a pet reopens its property view; otherwise a fresh HeroPetData is
        // made so that later card clicks have an object to fill.
        if (heroPetData != null && heroPetData.userPet != null) {
            MainController.OpenUI("HeroPetProperty", MainController.ContainerMiddle, heroPetData, true, false, (GameObject o) => {
                objCard.SetActive(false);
                if (uiView == null) {
                    uiView = o.GetComponent<UIView>();
                    uiView.stateTransform[1].callAfterEnterState.AddListener(OnHeroPetPropertyHide);
                }
            });
        } else {
            heroPetData = new HeroPetData();
        }
    }

    void onPetNewChanged() {
        // Changes are ignored while the panel is inactive; if reading gameObject throws, as on a
        // destroyed object, the handler returns quietly.
        try {
            if (!gameObject.activeSelf) {
                return;
            } 
        } catch (System.Exception) {
            return;
        }

        UpdateUI();
    }

    private void Start()
    {
    }


    public void PointerUpTip()
    {
        if (basePowerAward != null)
        {
            fightTipObj.SetActive(false);
        }
    }

    public void PointerDownTip()
    {
        if (basePowerAward != null)
        {
            fightTipObj.SetActive(true);
        }
    }

	protected override void OnUpdateCell(RectTransform cell, int i)
    {
        // Cells are recycled, so every field is reassigned on each call, while the click handler
        // is attached only once per cell.
        HeroPetCard petCard = cell.GetComponent<HeroPetCard>();
        petCard.UserPet = dataList[i].userPet;
        petCard.basePet = dataList[i].basePet;
        petCard.rectTransform = cell;
        petCard.index = i;
        if (petCard.onClickCard == null)
        {
            petCard.onClickCard = OnClickCard;
        }
        petCard.UpdateUI();
    }

    public void UpdateUI(bool initStart = false)
    {
        dataList = DataPort.pet.GetPetSort();

        // On the first show the list goes through ReloadToTop; later refreshes use Reload.
        if (initStart)
        {
            ReloadToTop();
        }
        else
        {
            Reload();
        }

        UpdateFight();
        UpdateRedMessage();
    }

    void UpdateRedMessage() {
        DataPort.redMessage.UpdateMessageByName("hero/addFightPower");
        DataPort.redMessage.UpdateMessageByName("hero");
    }

    public void UpdateFight()
    {
	    curAllFight = DataPort.pet.GetAllHeroPetFight();
        // 战力进度
        UpdateFightView();
        UpdateRedMessage();
    }

    public void UpdateFightView()
    {
        // Reads the award rows for the current and the next fight level. With no next row, the
        // text shows the bare total and the bar is full. For example, 7,500 against a next
        // threshold of 10,000 fills 0.75; a full bar with a next level swaps the fight button for
        // the upgrade button and both animations.
        basePowerAward = Singleton.Instance.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + DataPort.user.data.fightlv);
        basePowerAwardNext = Singleton.Instance.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + (DataPort.user.data.fightlv+1));
        fightLvProgress.text = (basePowerAwardNext == null ? Language.Get(13004) +" "+ curAllFight : Language.Get(13004) + " " + curAllFight.ToString("N0") + "/" + basePowerAwardNext.fight.ToString("N0"));
        fightLv.text = Language.Get(13005, DataPort.user.data.fightlv.ToString());
        float _progress = (basePowerAwardNext == null ? 1f : ((int)curAllFight / (float)basePowerAwardNext.fight));
        uiSliderContorller.fillAmount = (_progress >= 1 ? 1f : _progress);
        if (basePowerAward != null)
        {
            fightTipTop.text = Language.Get(13006, DataPort.user.data.fightlv.ToString());
            Property pro1 = new Property();
            pro1.InitValueFromJson(basePowerAward.award);
            fightTipPro.text = pro1.ToStringArray("+", false).ToString("\n");
        }

        updateFightPower.gameObject.SetActive(false);
        btnFight.gameObject.SetActive(true);
        animatorImage.gameObject.SetActive(false);
        animatorImage2.gameObject.SetActive(false);
        if (uiSliderContorller.fillAmount >= 1f && basePowerAwardNext != null)
        {
            updateFightPower.gameObject.SetActive(true);
            btnFight.gameObject.SetActive(false);
            animatorImage.gameObject.SetActive(true);
            animatorImage2.gameObject.SetActive(true);
        }
    }

    public void OnClickUpdateFight()
    {
        LitJson.JsonData _data = new LitJson.JsonData();
        Debug.Log("<color=yellow>"+curAllFight+"</color>");
        _data["fight"] = curAllFight.ToString();
        curFightlv = DataPort.user.data.fightlv;
        // playNum is the fightlv read after the reply minus the level saved before the request.
        SocketController.api("Fight.UpdateHeroFight", _data, delegate (LitJson.JsonData data)
        {
            playNum = DataPort.user.data.fightlv - curFightlv;
            updateFightPower.gameObject.SetActive(false);
            btnFight.gameObject.SetActive(true);
            StartCoroutine(SliderPlayer());
            DataPort.pet.UpdateFightlv();
            UpdateRedMessage();
        });
    }

    /// <summary>
    /// Fills from empty in steps of 0.1 every 0.01 s, adding one to the level label each time the
    /// bar fills, or when the last gained level reaches the final ratio. For example, playNum 2
    /// with a final ratio of 0.3 fills once to 1, resets to 0, then stops at 0.3. With playNum 0 it
    /// only redraws through UpdateFightView.
    /// </summary>
    IEnumerator SliderPlayer()
    {
        int curPlayNum = 1;
        basePowerAwardNext = Singleton.Instance.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + (DataPort.user.data.fightlv + 1));
        if (basePowerAwardNext != null)
        {
            float curFillAmount = ((int)curAllFight / (float)basePowerAwardNext.fight);
            uiSliderContorller.fillAmount = 0;
            while (playNum >= curPlayNum)
            {
                uiSliderContorller.fillAmount += 0.1f;
                yield return new WaitForSeconds(0.01f);
                if ((playNum == curPlayNum && uiSliderContorller.fillAmount >= curFillAmount)||(uiSliderContorller.fillAmount >= 1))
                {
                    curFightlv++;
                    fightLv.text = curFightlv + Language.Get(13005);
                    if (playNum == curPlayNum)
                    {
                        uiSliderContorller.fillAmount = curFillAmount;
                    }
                    else
                    {
                        uiSliderContorller.fillAmount = 0;
                    }
                    curPlayNum++;
                }
            }
        }
        UpdateFightView();
        yield return null;
    }

    private void OnClickCard(HeroPetCard heroPetCard)
    {
        curHeroPetCard = heroPetCard;
        // 有卡片显示属性
        if (heroPetCard.UserPet != null)
        {
            // Clicks that reach a card without a UserPet just rebuild the list.
            tbView.enabled = true;//初始化完成之前可以点击关闭
            if (heroPetCard.UserPet.lv > 0)
            {
                DataPort.tip.ViewNoTouchShow();

                heroPetData.userPet = heroPetCard.UserPet;
                MainController.OpenUI("HeroPetProperty", MainController.ContainerMiddle, heroPetData, true, false, (GameObject o) => {
                    objCard.SetActive(false);
                    if (uiView == null) {
                        uiView = o.GetComponent<UIView>();
                        uiView.stateTransform[1].callAfterEnterState.AddListener(OnHeroPetPropertyHide);
                    }
                });
            }
            else//合成一只英雄动画
            {
                LitJson.JsonData _data = new LitJson.JsonData();
                // The reply callback looks up the updated pet by this same pid through
                // curHeroPetCard.
                _data["pid"] = (LitJson.JsonData)heroPetCard.UserPet.pid;
                DataPort.titleRecevie.Close();
                CardAnimManager.setListOld();
                SocketController.api("Composite.SynthesisPet", _data, delegate (LitJson.JsonData data)
                {
                    CardAnimManager.onShowHeroEff(new List<User_pet> { DataPort.pet.GetUserPetPID(curHeroPetCard.UserPet.pid) }, null, true, CloseShowHero);
                });
            }
        }
        else
        {
            UpdateUI();
        }
    }
    /// <summary>
    /// Returns the pet of the last clicked card; curHeroPetCard is cleared in BeforeHideEnter.
    /// </summary>
    public User_pet GetUserPetData()
    {
        return curHeroPetCard.UserPet;
    }

    void CloseShowHero() {
        ControllerScene.instance.setShowHideScene(true);
        UpdateUI();
    }

    /// <summary>
    /// Runs after the property view enters its state 1: it refreshes cells and power, shows the
    /// card area again and resets the tab to 1.
    /// </summary>
    void OnHeroPetPropertyHide() {
        Reload();
        UpdateFight();
        objCard.SetActive(true);
        heroPetData.selectTab = 1;
    }

    public void BeforeHideEnter()
    {
        curHeroPetCard = null;
        DataPort.pet.onPetNewChanged -= onPetNewChanged;
        DORVILIO.Walk.ControllerNode.onCloseUI("HeroPet");
    }
    public void OnClickUI()
    {
        tbView.enabled = true;
        MainController.CloseUI("HeroPet");
    }

    private void OnDestroy() {
        DataPort.pet.onPetNewChanged -= onPetNewChanged;
        curHeroPetCard = null;
    }
}

/// <summary>
/// Passed to the property view: userPet is the pet to show, and selectTab starts at 1.
/// </summary>
public class HeroPetData {
    public User_pet userPet;
    public int selectTab = 1;
    public HeroPetData() {}
}
