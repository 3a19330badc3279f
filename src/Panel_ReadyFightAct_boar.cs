/*
 * Runs the pre-battle screen for the boar activity chapter. It receives a Vo_CellCopy through
 * UIViewPipeline; lists awards and recommended pets; shows power, remaining count and cost; and
 * starts the fight through a server call. BefofEnter must run first, since init sets vo, the
 * static instance and the copyAct.onValueChanged subscription that OnDestroy removes. A fight goes
 * from OnClickFight to GoFight, which locks the button for up to six seconds, then to goFightCB,
 * which loads the battle with the PIG formation's power and ride. isCanFight is the shared gate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System.Globalization;
using Battle;
using LitJson;

public class Panel_ReadyFightAct_boar : MonoBehaviour {
    [SerializeField]
    private Vo_CellCopy vo;
    [SerializeField]
    private Image BG;
    [SerializeField]
    private Text txt_sweep;
    [SerializeField]
    private Text txt_action;
    [SerializeField]
    private Text txt_recommend;
    [SerializeField]
    private Text txt_power;
    [SerializeField]
    private CellItemList cellItemList;
    [SerializeField]
    private CellItemList cellHeroList;
    [SerializeField]
    private GameObject raidsCont;
    [SerializeField]
    private GameObject topBar;
    [SerializeField]
    private Button btnFight;
    [SerializeField]
    private CopyLoadHeroCH loadHeroCH;
    [SerializeField]
    private CopyLoadHeroTW loadHeroTW;




    /// <summary>
    /// Always the TW loader; Awake activates it and hides the CH loader.
    /// </summary>
    private CopyLoadHero currLoad; //当前使用


    public static Panel_ReadyFightAct_boar instance;

    private bool isGoFight = false;

    /// <summary>
    /// Cleared while a fight request is pending. It also gates the UI refreshes triggered by
    /// copyChange.
    /// </summary>
    private bool isCanClickFight = true;

    void Awake() {
        loadHeroCH.gameObject.SetActive(false);
        loadHeroTW.gameObject.SetActive(true);
        currLoad = this.loadHeroTW;
        
    }
    void Start() {

    }

    public void BefofEnter() {
        object obj = UIViewPipeline.Get("ReadyFightActivBoar");
        if (obj == null) {
            return;
        }
        // Only an exact Vo_CellCopy is accepted; any other object leaves the panel uninitialized.
        if (obj.GetType() != typeof(Vo_CellCopy)) {
            return;
        }
        init(obj as Vo_CellCopy);
    }

    public void AfterEnter() {

        // Runs only when the panel was opened from a fight click. The same flag shows the top bar
        // and makes ClickClose close the battle scene.
        if (vo.isFightClick) {
            InGameManager.I.CloseMainCamera();
        }
    }

    private void init(Vo_CellCopy _vo) {
        topBar.gameObject.SetActive(_vo.isFightClick);
        DataPort.note.View(false);
        if (Copy.single) {
            Copy.single.setShow(false);
        }
        if (MainController.instance) {
            MainController.instance.FloorBtns.gameObject.SetActive(false);
        }
        instance = this;
        vo = _vo;
        cellItemList.setData(vo.dataUserActiv.baseData.awardShow, ',');
        // Element 0 is the pet list string; element 1 is the number of owned pets at its front.
        List<string> reconmendPets = getRecommendPets(vo.dataUserActiv.baseData.param);
        cellHeroList.OnUpdateCommonCell = (i, petItem) => {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            // Entries before that count are owned pets shown in colour and the rest are greyed, so
            // a count of 2 greys from index 2 onward.
            if (i < int.Parse(reconmendPets[1])) {
                petItem.setGrey(false);
            } else {
                petItem.setGrey(true);
            }
        };
        cellHeroList.setData(reconmendPets[0], ',');
        currLoad.loadRide();
        currLoad.loadHero();
        updataUI();
        DataPort.copyAct.onValueChanged += copyChange;
    }

    private void copyChange(User_copyActivity cp) {
        // Ignores updates while a battle is loading and has not yet ended.
        if (GameInfo.isLoadFight && !GameInfo.isFightEnd) {
            return;
        }
        if (cp != null) {
            vo.dataUserActiv = cp;
        }
        if (isCanClickFight) {
            updataUI();
        }
    }

    private void updataUI() {
        txt_power.text = UpdateFight();
        string[] arr;
        // The info text is split on a full-width colon if one is present, otherwise on an ASCII
        // one. The second piece is the recommended power, so "Power:12000" gives 12000, and text
        // with no colon gives 0.
        if (vo.dataBaseActiv.info.Contains("：")) {
            arr = vo.dataBaseActiv.info.ToArray('：');
        } else {
            arr = vo.dataBaseActiv.info.ToArray(':');
        }


        txt_recommend.text = Language.Get(24016, new string[] { arr.Length > 1 ? arr[1].ToString() : "0" });
        isGoFight = false;
        // The chapter's remaining count is read fresh from copyAct, not from vo.
        txt_sweep.text = Language.Get(24009, new string[] { DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter).num.ToString() });
        txt_action.text = vo.dataUserActiv.baseData.needAction.ToString();
    }

    public void OnClickFight() {
        // A true result means the formation check took over, and it is given ClickFormat and
        // GoFight as callbacks; otherwise the fight starts at once.
        if (DataPort.pet.StartFightCheckFormation(FormationType.PIG, ClickFormat, GoFight)) {
            return;
        }
        GoFight();
    }

    public void GoFight() {
        if (vo == null) {
            return;
        }
        if (!isCanClickFight) {
            return;
        }
        if (!isCanFight(vo.dataUserActiv.baseData.id, true)) {
            return;
        }
        // The button stays locked until the server answers or the six-second timer below
        // re-enables it.
        isCanClickFight = false;
        btnFight.interactable = false;
        // Stopping by name first keeps a single timer running. String names are needed so
        // StopCoroutine can find a coroutine that was started by name.
        StopCoroutine("delaySetBtnClick");
        StartCoroutine("delaySetBtnClick");
        DataPort.copyAct.GoFightApi(vo.dataUserActiv.baseData.id, goFightCB);

    }

    private IEnumerator delaySetBtnClick() {
        yield return new WaitForSeconds(6);
        isCanClickFight = true;
        btnFight.interactable = true;
    }

    private void goFightCB(JsonData p) {
        // A response whose ok is anything but 1 unlocks the button at once; a response without ok
        // is treated as success.
        if (((IDictionary)p).Contains("ok") && (int)p["ok"] != 1) {
            isCanClickFight = true;
            btnFight.interactable = true;
            return;
        }
        // On success the timer is cancelled, so the button stays locked while the battle scene
        // loads.
        StopCoroutine("delaySetBtnClick");
        isCanClickFight = false;
        btnFight.interactable = false;

        GameInfo.listAwards = new List<string>(p["halfAward"].ToString().ToArray('&'));
        // UpdateFight returns a string with group separators, so it is parsed back with
        // AllowThousands; "12,345" becomes 12345.
        XorInt fightVal = (XorInt)(int.Parse(UpdateFight(), NumberStyles.AllowThousands));
        FightStartCommon fJosn = GameInfo.Copy2FightStart(vo.dataUserActiv, 0, fightVal);


        User_ride ride = DataPort.ride.GetEquipedUserRide(FormationType.PIG);
        // Ride id is 0 when no ride is equipped for the PIG formation.
        fJosn.rid = ride != null ? ride.rid : 0;

        GameInfo.LoadBattleScene(fJosn);
    }

    public void ClickSweep() {
        DataPort.tip.ViewSys(Language.Get(24021));
    }

    public void ClickClose() {
        if (CopySelectMap.single) {
            CopySelectMap.single.setYunEffVisable(false);
        }
        // With a Copy screen present, the panel is hidden and the activity list is shown again;
        // otherwise the panel is closed outright.
        if (Copy.single) {
            UIViewSwitcher.SetState("ReadyFightActivBoar", ViewState.Hide, null);
            Copy.single.setShowActiv();
        } else {
            MainController.CloseUI("ReadyFightActivBoar");
        }
        // The battle scene is closed only if this panel was opened from a fight click.
        if (vo.isFightClick) {
            GameInfo.CloseBattleScene();
        }
    }

    public static void showPanel(Vo_CellCopy _vo) {
        // A Vo_CellCopy whose lookup found no activity record yields a tip instead of a panel.
        if (_vo.dataUserActiv == null) {
            DataPort.tip.ViewSys(Language.Get(24018));
            return;
        }
        // A live panel blocks a second one. A destroyed one tests false under Unity's object bool
        // conversion, so it does not block.
        if (instance) {
            return;
        }
        if (Copy.single) {
            UIViewSwitcher.LoadToState(Copy.single.ContainerList.transform, "ReadyFightActivBoar", ViewState.Show, _vo);
        } else {
            MainController.OpenUI("ReadyFightActivBoar", null, _vo);
        }
    }

    public void ClickFormat() {
        currLoad.gameObject.SetActive(false);
        ForamtionData foramtionData = new ForamtionData();
        foramtionData.curFormationType = FormationType.PIG;
        foramtionData.recommendPower = txt_recommend.text;
        foramtionData.bgFight = BG.sprite;
        // formatCB is attached to the after-enter event of the view's second state transform, so
        // the loader, ride, heroes and power refresh when that state is entered.
        UIViewSwitcher.LoadToState(transform.parent, "Formation", ViewState.Show, foramtionData, true, false, false, (o) => {
            UIView view = o.GetComponent<UIView>();
            view.stateTransform[1].callAfterEnterState.AddListener(formatCB);
        });


    }

    private void formatCB() {
        currLoad.gameObject.SetActive(true);
        currLoad.loadRide();
        currLoad.loadHero();
        txt_power.text = UpdateFight();
    }

    private string UpdateFight() {
        // Sums FightPower over the pets placed in the PIG formation and formats the total with N0,
        // so 1234567 becomes "1,234,567" under a comma-grouping culture; no pets gives "0".
        int newPower = 0;
        List<User_pet> pets = DataPort.pet.GetUserPetsInPosition(FormationType.PIG);
        foreach (User_pet petData in pets) {
            newPower += petData.FightPower;
        }

        return newPower.ToString("N0");
    }

    void OnDestroy() {
        vo = null;
        DataPort.copyAct.onValueChanged -= copyChange;
        StopCoroutine("delaySetBtnClick");
        vo = null;
        MainBarShowHide.SetStatus("ReadyFightActivBoar", false);
        MainBarShowHide.SetStatusScene("ReadyFightActivBoar", false);
    }

    #region 显示该活动方阵
    /// <summary>
    /// Splits param on commas into pet ids. An owned pet above level 0 goes to the owned list; a
    /// level 0 or unowned pet goes to the base list. Each list is sorted by quality, highest first,
    /// written as p_&lt;id&gt;:1, and owned entries come first. For "101,102,103" with only 102
    /// owned at level 5, the result is "p_102:1" followed by 101 and 103 in quality order, with
    /// count "1". If either list is empty, the joined string keeps a leading or trailing comma.
    /// </summary>
    private List<string> getRecommendPets(string param) {
        List<string> ls = new List<string>();
        string str = string.Empty;
        string[] pets = param.Split(',');

        List<User_pet> curPets = new List<User_pet>();
        List<Base_pet> curBPets = new List<Base_pet>();
        List<string> petIdsU = new List<string>();
        List<string> petIdsB = new List<string>();
        foreach (string pid in pets) {
            User_pet stPet = DataPort.pet.GetUserPetPID(int.Parse(pid));
            if (stPet != null) {
                if (stPet.lv == 0) {
                    Base_pet basePet = DataPort.pet.SelectFirstBase(int.Parse(pid));
                    curBPets.Add(basePet);
                } else {
                    curPets.Add(stPet);
                }
            } else {
                Base_pet basePet = DataPort.pet.SelectFirstBase(int.Parse(pid));
                curBPets.Add(basePet);
            }
        }
        var orderLsU = curPets.OrderByDescending(s => s.BasePet.quality).ToList();
        var orderLsB = curBPets.OrderByDescending(s => s.quality).ToList();
        for (int i = 0; i < orderLsU.Count; i++) {
            petIdsU.Add("p_" + orderLsU[i].BasePet.id + ":1");
        }
        for (int i = 0; i < orderLsB.Count; i++) {
            petIdsB.Add("p_" + orderLsB[i].id + ":1");
        }
        str = string.Join(",", petIdsU.ToArray()) + "," + string.Join(",", petIdsB.ToArray());

        ls.Add(str);
        ls.Add(orderLsU.Count.ToString());
        return ls;
    }
    #endregion

    #region 静态方法
    /// <summary>
    /// Checks in order that an activity record for cid exists, that its openLv does not exceed the
    /// player's level, and that its chapter count is at least 1. With isTip set, a missing record
    /// shows text 24020 for cid 0, 24019 when no base row has that id, and 24018 otherwise.
    /// </summary>
    public static bool isCanFight(int cid, bool isTip = false) {
        User_copyActivity user = DataPort.copyAct.GetCopyBuyID(cid);
        if (user == null) {
            if (isTip) {
                if (cid == 0) {
                    DataPort.tip.ViewSys(Language.Get(24020));
                } else {
                    Base_copyActivity tb = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "id=" + cid, string.Empty);
                    if (tb == null) {
                        DataPort.tip.ViewSys(Language.Get(24019));
                    } else {
                        DataPort.tip.ViewSys(Language.Get(24018));
                    }
                }
            }
            return false;
        }

        if (user.baseData.openLv > DataPort.user.data.lv) {
            if (isTip) {
                DataPort.tip.ViewSys(Language.Get(24004, new string[] { user.baseData.openLv.ToString() }));
            }
            return false;
        }

        User_copyActNum num = DataPort.copyAct.GetCopyNumBuyChapter(user.chapter);
        if (num.num < 1) {
            if (isTip) {
                DataPort.tip.ViewSys(Language.Get(24017));
            }
            return false;
        }
        return true;
    }
    #endregion
}

/// <summary>
/// Plain holder for a copy selection; id_chapter starts at -1 and partType at 1 until they are set.
/// </summary>
public class SelectCopyVo {
    public int cid;
    public int id_chapter = -1;
    public int partType = 1;

    public SelectCopyVo() { }
}

#region VO
/// <summary>
/// Carries either a normal copy pair or an activity copy pair, plus isFightClick, which the boar
/// panel reads to decide on camera and battle-scene handling.
/// </summary>
public class Vo_CellCopy {
    public User_copy dataUser;
    public Base_copy dataBase;
    public bool isFightClick;


    public User_copyActivity dataUserActiv;
    public Base_copyActivity dataBaseActiv;
    public Vo_CellCopy(User_copy _userData) {
        this.dataUser = _userData;
        dataBase = dataUser.baseData;

    }

    /// <summary>
    /// Looks up the user record by copyID; with no match, dataUser stays null.
    /// </summary>
    public Vo_CellCopy(Base_copy _baseData) {
        this.dataBase = _baseData;
        List<User_copy> lsUser = DataPort.copy.GetCopyAll();
        for (int i = 0; i < lsUser.Count; i++) {
            if (dataBase.id == lsUser[i].copyID) {
                dataUser = lsUser[i];
                break;
            }
        }
    }

    public Vo_CellCopy(User_copyActivity _userData) {
        this.dataUserActiv = _userData;
        dataBaseActiv = dataUserActiv.baseData;
    }

    /// <summary>
    /// Same lookup for activity copies. An unmatched id leaves dataUserActiv null, which showPanel
    /// reports with a tip.
    /// </summary>
    public Vo_CellCopy(Base_copyActivity _baseData) {
        this.dataBaseActiv = _baseData;
        List<User_copyActivity> lsUser = DataPort.copyAct.GetCopyAll();
        for (int i = 0; i < lsUser.Count; i++) {
            if (dataBaseActiv.id == lsUser[i].copyID) {
                dataUserActiv = lsUser[i];
                break;
            }
        }
    }

    /// <summary>
    /// isActiv picks the activity list or the normal list; the user record for cid is found there
    /// and the base data is filled from it. With no match, both fields of that pair stay null.
    /// </summary>
    public Vo_CellCopy(int cid, bool isActiv) {
        if (isActiv) {
            List<User_copyActivity> lsUser = DataPort.copyAct.GetCopyAll();
            for (int i = 0; i < lsUser.Count; i++) {
                if (cid == lsUser[i].copyID) {
                    dataUserActiv = lsUser[i];
                    dataBaseActiv = dataUserActiv.baseData;
                    break;
                }
            }
        } else {
            List<User_copy> lsUser = DataPort.copy.GetCopyAll();
            for (int i = 0; i < lsUser.Count; i++) {
                if (cid == lsUser[i].copyID) {
                    dataUser = lsUser[i];
                    dataBase = dataUser.baseData;
                    break;
                }
            }
        }

    }
}
#endregion
