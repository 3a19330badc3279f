/*
 * Drives the panel for repeat-clearing one stage several times in a single request. The player
 * picks a count, and the panel checks stamina, the raid count and the stage's remaining challenges
 * against it. Any shortfall is gathered into a purchase list and confirmed through RaidsTip;
 * otherwise the count and stage id are sent to "Raids.StartRaids". The returned award strings are
 * then shown one row at a time by a coroutine. OnBeforeEnter must run first, since it sets ucopy
 * and vip and starts the once-a-second RefushTime that reads both. The recovery countdown lives in
 * DataPort.raids.userRaids.recoveryET, which RefushTime decrements, ToBack saves and Init rewinds
 * by the elapsed time.
 */
using System.Collections;
using System.Collections.Generic;

using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class Raids : MonoBehaviour
{
    [SerializeField]
    Text m_CopyTitleText;
    [SerializeField]
    Text m_ChallengeNumText;    
    [SerializeField]
    Text m_ModifiedRaidNum;
    [SerializeField]
    Button[] m_ButtonList;
    [SerializeField]
    RaidsSliderShina m_ShinaSlider;
    [SerializeField]
    Text m_SurplusRaidsText;
    [SerializeField]
    Text m_CountDownText;
    [SerializeField] LanguageLabel m_MaxRaidsText5;
    [SerializeField] Text m_NeedActionText5;
    [SerializeField] Text m_NeedActionText1;
    [SerializeField]
    Transform m_RaidsInfoParent; 
    [SerializeField]
    Transform m_RaidsInfoPrefab;
    [SerializeField]
    Scrollbar m_InfoScrollBar; 
    [SerializeField]
    Image m_MapImage;

    [SerializeField]
    Text txt_ready;
    [SerializeField]
    GameObject btnVip;
    [SerializeField]
    HeroExpProg expProg;
    [SerializeField]
    GameObject btnAdd;
    [SerializeField]
    GameObject tipObj;
    [SerializeField]
    Text txt_tip;

    /// <summary>
    /// The player's record for the stage, supplied through UIViewPipeline; its num is the remaining
    /// challenge count and is compared with baseData.num to show the add button.
    /// </summary>
    public User_copy ucopy;

    Base_copy baseCopy;

    private List<string> awards = new List<string>();

    /// <summary>
    /// Count picked with the add and less buttons; InitModifiedUI sets it to 1 and ClickLessButton
    /// never lowers it below 1.
    /// </summary>
    int modifiedNum;

    Base_vip vip;

    /// <summary>
    /// Count sent by the five-times button; UpdateChallengeText sets it and never above 5.
    /// </summary>
    int maxRaids;

    /// <summary>
    /// Set when the server answers and cleared after the last award row is shown; while set,
    /// RequestRaids refuses new requests.
    /// </summary>
    bool isRaids = false;

    /// <summary>
    /// Server time of the last accepted request, used to ignore clicks less than one second apart.
    /// </summary>
    int toJavaTime = 0;

    void Awake()
    {
        tipObj.gameObject.SetActive(false);
        m_CountDownText.gameObject.SetActive(false);
        btnVip.gameObject.SetActive(false);
        // Subscribed here and removed in OnDestroy so the handler does not outlive the panel.
        DataPort.pet.onValueChanged += expUpdata;
    }

    void Start()
    {
        WeakTip.onClickBtnNext(this.gameObject, "RaidsStart");

        InitEvents();
        DataPort.raids.onValueChange += UpdateRaidNumShow;

        this.expUpdata(null);
    }

    void expUpdata(User_pet obj)
    {
        this.expProg.Data = DataPort.pet.GetRoleMain();
    }

    public void OnBeforeEnter()
    {
        this.tipObj.gameObject.SetActive(false);
        // With no User_copy passed in, the panel keeps its earlier state and no timer is started.
        User_copy ucopy = UIViewPipeline.Get("Raids",false) as User_copy;
        if (ucopy == null)
        {
            return;
        }
        this.ucopy = ucopy;
        this.Init();
        this.Reset();

        this.RefushTime();
    }

    protected void Init()
    {
        baseCopy = ucopy.baseData;

        m_CopyTitleText.text = baseCopy.name;

        // The row for the player's current VIP level; its raidsMaxNum is the slider maximum and
        // the threshold that RefushTime checks.
        vip = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", " lv =" + DataPort.vip.VipLv(), string.Empty);


        InitModifiedUI();
        setChapterGB();

        // Whole seconds since ToBack stored the time, taken off the saved countdown so it keeps
        // running while the panel is closed; e.g. stored 100.4 and now 130.9 give 130 - 100 = 30.
        // A negative gap is skipped.
        int num = (int)Time.realtimeSinceStartup - (int)DataPort.raids.raidsNowTime;
        if (num >= 0)
        {
            DataPort.raids.userRaids.recoveryET -= num;
        }
        InvokeRepeating("RefushTime", 0, 1);

        this.txt_ready.text = Language.Get(43045);

        var action = this.baseCopy.needAction;
        m_NeedActionText1.text = "x"+action;
    }

    void setChapterGB()
    {
    }

    public static string awardNeed;
    void OnDestroy()
    {
        awardNeed = string.Empty;
        WeakTip.onClickBtnNext(null, "CloseRaids");
        CancelInvoke();
        DataPort.raids.onValueChange -= UpdateRaidNumShow;
        DataPort.pet.onValueChanged -= expUpdata;
    }

    protected void Reset()
    {
        m_ShinaSlider.Show(modifiedNum, vip.raidsMaxNum);
    }
    void UpdateRaidNumShow(User_Raids obj)
    {
        if (gameObject.activeSelf == false)
            return;
        m_ShinaSlider.Show(modifiedNum, vip.raidsMaxNum);
    }

    /// <summary>
    /// Runs every second. It shows the countdown while recoveryET is above zero, decrementing it by
    /// one (65 becomes 64, shown as minutes:seconds); otherwise it hides the countdown and shows
    /// the VIP button.
    /// </summary>
    void RefushTime()
    {
        if (DataPort.raids.userRaids == null) return;

        if (DataPort.raids.userRaids.recoveryET > 0)
        {
            if (!m_CountDownText.gameObject.activeSelf)
                m_CountDownText.gameObject.SetActive(true);

            if (btnVip.gameObject.activeSelf)
                btnVip.gameObject.SetActive(false);
            DataPort.raids.userRaids.recoveryET -= 1;

            m_CountDownText.text = Language.Get(43046, new string[] { "(" + Func.dateFormat("xx:xx", DataPort.raids.userRaids.recoveryET, false, false) + ")" });


        }
        else if (vip != null && DataPort.raids.userRaids.raidsNum >= vip.raidsMaxNum)
        {
            if (m_CountDownText.gameObject.activeSelf)
            {
                m_CountDownText.gameObject.SetActive(false);
            }
            if (!btnVip.gameObject.activeSelf)
                btnVip.gameObject.SetActive(true);
        }
        else
        {
            if (m_CountDownText.gameObject.activeSelf)
            {
                m_CountDownText.text = Language.Get(43047);
                m_CountDownText.gameObject.SetActive(false);
            }

            if (!btnVip.gameObject.activeSelf)
                btnVip.gameObject.SetActive(true);
        }

        btnAdd.gameObject.SetActive(this.ucopy.num < this.ucopy.baseData.num);
        // This runs on every tick in which the raid count is below the VIP maximum, including
        // ticks where the countdown is still running.
        if (DataPort.raids.userRaids.raidsNum < vip.raidsMaxNum)
        {
            DataPort.raids.RecoveryFinish();
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// 初始化修改UI变量
    /// </summary>
    void InitModifiedUI()
    {
        SetButtonState("LessButton", false);
        SetButtonState("AddButton", true);

        
        // Each fresh entry and each completed request start the selection again from one.
        modifiedNum = 1;
        SetButtonState("LessButton", false);

        UpdateModifiedText(modifiedNum);
        UpdateActionText(modifiedNum);
        UpdateChallengeText(this.ucopy.num);
        m_ShinaSlider.Show(modifiedNum, vip.raidsMaxNum);        
    }

    void InitEvents()
    {
        // btn is declared inside the loop, so each listener captures its own button and dispatches
        // by that button's GameObject name.
        for (int i = 0; i < m_ButtonList.Length; ++i)
        {
            Button btn = m_ButtonList[i];
            btn.onClick.AddListener(() =>
            {
                ClickButtons(btn.name);
            });
        }
    }

    /// <summary>
    /// For each award it waits 0.1 s, adds a row numbered from 1, waits 0.3 s and scrolls to the
    /// end, so three awards take about 1.2 s. The completion text and tip appear just before the
    /// last row, and isRaids is cleared after it.
    /// </summary>
    private IEnumerator UpdateRaidInfo()
    {
        for (int i = 0; i < awards.Count; ++i)
        {
            if (awards.Count - 1 == i)
            {
                txt_ready.text = "<color=#00ff00>"+Language.Get(43048)+"</color>";

                DataPort.tip.ViewSys(Language.Get(43048), false);
                this.tipObj.gameObject.SetActive(this.rundTip());
            }
            yield return new WaitForSeconds(0.1f);
            Transform tran = Instantiate(m_RaidsInfoPrefab) as Transform;
            tran.SetParent(m_RaidsInfoParent);
            tran.localScale = Vector3.one;
            tran.localPosition = Vector3.zero;
            tran.gameObject.SetActive(true);
            RaidsInfoCell cell = tran.GetComponent<RaidsInfoCell>();
            cell.Show(i + 1, awards[i]);
            yield return new WaitForSeconds(0.3f);
            m_InfoScrollBar.value = 0;
            if (awards.Count - 1 == i)
            {
                isRaids = false;
            }
        }
        m_InfoScrollBar.value = 0;
    }

    /// <summary>
    /// Reads awardNeed as "&lt;kind&gt;_&lt;id&gt;:&lt;count&gt;", e.g. "i_7:5" means item 7 with 5
    /// needed, and writes "name owned/needed" into the tip. It returns false for an empty string or
    /// a missing part.
    /// </summary>
    bool rundTip()
    {
        this.tipObj.gameObject.SetActive(false);
        if (awardNeed == null || awardNeed.Equals(string.Empty))
        {
            return false;
        }
        
        var ss = awardNeed.ToArray(':',true);
        
        if (ss.Length == 1)
        {
            return false;
        }

        var _key = ss[0].ToArray('_', true);

        if (_key.Length == 1)
        {
            return false;
        }


        // int.Parse throws if either part is not a whole number.
        var id = int.Parse(_key[1]);
        var num = int.Parse(ss[1]);
        // An "f" kind is looked up among runes and an "i" kind among items. Either returns true
        // even when no name is found, leaving the text unchanged.
        if (_key[0].Equals("f"))
        {
            var data  = DataPort.rune.getUserRune(id);
            if (data != null)
            {
                this.txt_tip.text = string.Concat(data.BaseRune.name, " ", data.num, "/", num);
            }
            else
            {
                var d = DataPort.rune.SelectFirstBase(id);
                if (d != null)
                {
                    this.txt_tip.text = string.Concat(d.name, " ","0", "/", num);
                }
            }
            return true;
        }
        
        if (_key[0].Equals("i"))
        {
            var data  = DataPort.item.GetUserBag(id);
            if (data != null)
            {
                this.txt_tip.text = string.Concat(data.BaseItem.name, " ", data.num, "/", num);
            }
            else
            {
                var d = DataPort.item.ListBaseItem.Find(p => p.id == id);
                if (d != null)
                {
                    this.txt_tip.text = string.Concat(d.name, " ","0", "/", num);
                }
            }
            return true;
        }
        return false;
    }

    #region  Event

    /// <summary>
    /// Names that match no case do nothing.
    /// </summary>
    void ClickButtons(string btnName)
    {
        switch (btnName)
        {
            case "!LessButton":
                ClickLessButton();
                break;
            case "!AddButton":
                ClickAddButton();
                break;
            case "VipButton":
                Debug.Log("VipButton");
                MainController.OpenUI("VIP");
                break;
            case "ReturnButton":
                Debug.Log("ReturnButton");

                break;
            case "BtnRaids1":
                Debug.Log("BtnRaids1");

                RequestRaids(1);
                break;
            case "BtnRaids5":
                Debug.Log("BtnRaids5");

                RequestRaids(maxRaids);
                break;
        }
    }

    /// <summary>
    /// Parallel lists: each addInfo appends to both, so index i pairs a description with its cost
    /// for RaidsTip.
    /// </summary>
    List<string> listinfo = new List<string>();
    List<int> listmoney = new List<int>();

    void addInfo(string _info, int _money){
        listinfo.Add(_info);
        listmoney.Add(_money);
    }

    /// <summary>
    /// Checks run in order: one-second throttle, request in progress, stamina, raid count,
    /// challenge count. Each shortfall adds a priced line, and a hard limit stops the request with
    /// a message.
    /// </summary>
    void RequestRaids(int _num)
    {
        if ((Singleton.Instance.curServerTime - this.toJavaTime) < 1)
        {
            return;
        }
        

        // The timestamp is taken before the isRaids check, so even a refused click starts a new
        // one-second window.
        this.toJavaTime = Singleton.Instance.curServerTime;
        this.listinfo.Clear();
        this.listmoney.Clear();

        if (this.isRaids)
        {
            DataPort.tip.ViewSys(Language.Get(43049), false);
            return;
        }

        #region 体力
        // Stamina needed is count × needAction; e.g. 5 runs at 6 each need 30.
        if (DataPort.user.data.action < _num * baseCopy.needAction)
        {
            Base_cost_get _cost_get = this.isCandBuyAction();
            if (_cost_get == null)
            {
                DataPort.tip.ViewSys(Language.Get(43050), false);
                return;
            }

            this.addInfo(Language.Get(176) + _cost_get.@get, _cost_get.cost);

        }
        #endregion

        #region 扫荡券

        if (DataPort.raids.userRaids.raidsNum < _num)
        {

            // A raid count below the request adds a fixed line with cost 20.
            this.addInfo(Language.Get(43051) + "X10", 20);

        }

        #endregion

        #region 次数
        if (this.ucopy.num < _num)
        {
            var _vip = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv());
            // Resets left = VIP resetEliteT minus resets used; the price row for the next reset
            // (resetNum + 1) is used, or 20 when no row exists.
            var _num2 = _vip.resetEliteT - this.ucopy.resetNum;


            if (_num2 <= 0)
            {
                DataPort.tip.ViewSys(Language.Get(43052), false);
                return;
            }
            else
            {
                var _buy = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get","type=4 and num="+(this.ucopy.resetNum+1));
                if (_buy != null)
                {
                    this.addInfo(Language.Get(43053), _buy.cost);
                }
                else
                {
                    this.addInfo(Language.Get(43053), 20);
                }
            }

        }

        #endregion

        if (this.listinfo.Count > 0)
        {
            // The callback runs only once the player confirms and can pay in RaidsTip.
            RaidsTip.Show(this.gameObject, new RaidsTipVO(
                    this.listinfo,
                    this.listmoney,
                        ()=>
                        {
                            this.txt_ready.text = "<color=#ff0000>" + Language.Get(43054) + "</color>";
                            this.toJava(_num);
                        }
                )
            );
        }
        else
        {
            this.txt_ready.text = "<color=#ff0000>" + Language.Get(43054) + "</color>";
            this.toJava(_num);
        }

        

        
    }
    /// <summary>
    /// Removes the active award rows left from the previous request and empties awards before
    /// sending, so the reply fills a clean list.
    /// </summary>
    void toJava(int _num)
    {
        for (int i = 0; i < this.m_RaidsInfoParent.childCount; ++i)
        {
            Transform tran = this.m_RaidsInfoParent.GetChild(i);
            if (tran.gameObject.activeSelf)
            {
                Destroy(tran.gameObject);
            }
        }
        awards.Clear();

        JsonData jd = new JsonData();
        jd["modifiedNum"] = _num;
        jd["cid"] = this.baseCopy.id;
        SocketController.api("Raids.StartRaids", jd, StartRaidsCallBack, true);
    }

    /// <summary>
    /// Purchases left = buyPhyT for the VIP level minus purchases made; e.g. 3 - 1 = 2 leaves room,
    /// and the price row for purchase number 2 is returned. With none left it returns null.
    /// </summary>
    Base_cost_get isCandBuyAction()
    {
        int vip = DataPort.user.data.vip;
        var c = GetTotalAddAction(vip) - DataPort.user.data.numAddAction;

        bool m_IsFull = c <= 0;
        if (!m_IsFull)
        {
            var data = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + (DataPort.user.data.numAddAction + 1));
            return data;
        }

        return null;
    }

    int GetTotalAddAction(int vip)
    {
        Base_vip data = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", "lv=" + vip);
        return data.buyPhyT;
    }

    /// <summary>
    /// Awards are collected only when "raidsAwards" is an array; the reveal then starts and the
    /// selector returns to one.
    /// </summary>
    void StartRaidsCallBack(JsonData obj)
    {
        if (obj.Keys.Contains("raidsAwards") && obj["raidsAwards"].IsArray)
        {
            for (int i = 0; i < obj["raidsAwards"].Count; ++i)
            {
                awards.Add(obj["raidsAwards"][i].ToString());
            }

            
        }
        isRaids = true;
        StartCoroutine(UpdateRaidInfo());
        InitModifiedUI();
        
        Tip_TeamLvUp.CheckOldLvUp(null);
    }

    void ClickLessButton()
    {
        if (modifiedNum > 1)
        {
            modifiedNum -= 1;
            UpdateModifiedText(modifiedNum);
            UpdateActionText(modifiedNum);
            m_ShinaSlider.UpdateSlider(modifiedNum, vip.raidsMaxNum);
        }

        if (modifiedNum <= 1)
        {
            SetButtonState("LessButton", false);
        }
    }

    /// <summary>
    /// The count is raised first and lowered back on any failed check. Checked in order: no
    /// challenges left (opens AddChallenge), fewer challenges than the count, raid count, and
    /// stamina. E.g. needAction 6 with 20 stamina stops at 3, because 4 × 6 = 24.
    /// </summary>
    void ClickAddButton()
    {
        modifiedNum += 1;

        if (DataPort.copy.GetSection(baseCopy.id).num <= 0)
        {
            new AddChallenge(baseCopy.id, 0, ucopy,this);
            modifiedNum -= 1;
            return;
        }
        else if (DataPort.copy.GetSection(baseCopy.id).num < modifiedNum)
        {
            modifiedNum -= 1;
            DataPort.tip.ViewSys(Language.Get(43055));
            return;
        }

        if (DataPort.raids.userRaids.raidsNum <= 0 || DataPort.raids.userRaids.raidsNum < modifiedNum)
        {
            new AddRaids();
            modifiedNum -= 1;
        }
        else if (DataPort.user.data.action <= 0 || DataPort.user.data.action < modifiedNum * baseCopy.needAction)
        {
            modifiedNum -= 1;
            DataPort.tip.ViewSys(Language.Get(24006));
            MainController.OpenUI("TipBuyAction");
        }
        else
        {
            UpdateModifiedText(modifiedNum);
            UpdateActionText(modifiedNum);
            m_ShinaSlider.UpdateSlider(modifiedNum, vip.raidsMaxNum);

            if (modifiedNum > 1)
            {
                SetButtonState("LessButton", true);
            }
        }
    }

    #endregion

    /// <summary>
    /// maxRaids is ucopy.num capped at 5 when positive; at zero it is baseCopy.num if between 1 and
    /// 5, else 5. E.g. 3 gives 3; 0 with a base of 10 gives 5.
    /// </summary>
    public void UpdateChallengeText(int num)
    {
        m_ChallengeNumText.text = num.ToString();
        #region ai
        if (ucopy.num >= 5)
        {
            maxRaids = 5;
        }
        else if (ucopy.num > 0)
        {
            maxRaids = ucopy.num;
        }
        else
        {
            maxRaids = baseCopy.num <= 5 && baseCopy.num > 0 ? baseCopy.num : 5;
        }
        this.m_MaxRaidsText5.text = Language.Get(43056, new string[] { maxRaids.ToString() });
        m_NeedActionText5.text = "x"+(baseCopy.needAction * maxRaids);
        #endregion
    }

    void UpdateModifiedText(int num)
    {
        m_ModifiedRaidNum.text = num.ToString();
    }

    void UpdateActionText(int num)
    {
    }


    /// <summary>
    /// Returns 0 when no button has that name.
    /// </summary>
    int GetButtonInBtnListByName(string btnName)
    {
        int btnIndex = 0;
        for (int i = 0; i < m_ButtonList.Length; ++i)
        {
            if (m_ButtonList[i].name == btnName)
            {
                btnIndex = i;
                break;
            }
        }
        return btnIndex;
    }

    void SetButtonState(string btnName, bool state)
    {
        m_ButtonList[GetButtonInBtnListByName(btnName)].GetComponent<Button>().interactable = state;
    }

    /// <summary>
    /// Only ReturnButton and StartRaidsButton change; true makes them clickable.
    /// </summary>
    void SetAllButtonDisable(bool state)
    {
        for (int i = 0; i < m_ButtonList.Length; ++i)
        {
            if (m_ButtonList[i].name == "ReturnButton" ||
                m_ButtonList[i].name == "StartRaidsButton")
            {
                ShowButton(m_ButtonList[i], state);
            }
        }
    }

    void ShowButton(Button target, bool isAct)
    {
        if (isAct)
        {
            target.GetComponent<Button>().interactable = true;
        }
        else
        {
            target.GetComponent<Button>().interactable = false;
        }
    }
    
    public void ClickAddChallenge()
    {
        new AddChallenge(baseCopy.id, 0, ucopy,this);
    }
    /// <summary>
    /// Saves the countdown and the current real time so the next Init can subtract the seconds
    /// spent away.
    /// </summary>
    public void ToBack()
    {
        if (Panel_ReadyFight.single != null)
        {
            Panel_ReadyFight.single.setHeroVisible(true);
        }
        DataPort.raids.raidsRefushTime = DataPort.raids.userRaids.recoveryET;
        DataPort.raids.raidsNowTime = Time.realtimeSinceStartup;

        MainController.CloseUI("Raids",true);
        
    }
}
