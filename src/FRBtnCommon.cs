/*
 * Runs the button row at the foot of the fight result screen. Init hides the four buttons and
 * turns btnR1 into a greyed hold button that counts down from TIME_HOLD. When the count runs out,
 * that button becomes an active ToTownNoData button. Reset stops the countdown and has ConfigBtn
 * choose buttons, states and grey flags from the fight type in GameInfo.fightSType and the win
 * flag in vo. It then draws them, places the redClose marker and may start a guide tip. Clicks
 * resolve through listBtnData to a ResultBtnState that goes to FightResult.OnResultBtn, behind a
 * two-second click lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FRBtnCommon : FRBtn
{
    /// <summary>
    /// Start value of the hold countdown. NextSecond shows the count before decrementing and only
    /// stops once it drops below zero, so 10 shows 10秒 down to 0秒 and unlocks after about 11
    /// seconds.
    /// </summary>
    private const int TIME_HOLD = 10;

    [SerializeField]
    private GameObject redClose; //红点

    #region btn
    [SerializeField]
    private Button btnR1;
    [SerializeField]
    private Button btnR2;
    [SerializeField]
    private Button btnY1;
    [SerializeField] 
    private Button btnY2;

    #endregion

    /// <summary>
    /// Pairs each shown button with the ResultBtnState it fires and its grey flag. ViewBtn draws
    /// from it and both OnClick overloads look buttons up in it. ViewBtnInit, NextSecond and
    /// SetBtnState each replace it with a new list.
    /// </summary>
    private List<BtnData> listBtnData; // 按钮数据列表

    /// <summary>
    /// Set to btnR1 by ViewBtnInit and hidden by ViewBtn, so Reset depends on Init having run
    /// first.
    /// </summary>
    private Button _btnHold;
    private Text _txtHold;
    private int _time;

    /// <summary>
    /// Click lock. OnClick(Button) clears it and delaySetBtnClick sets it back two seconds later,
    /// so taps inside that window do nothing.
    /// </summary>
    private bool isCanClickFight = true; //是否能够点击按钮

    // 生成按钮对应的数据列表
    private List<BtnData> ConfigBtn()
    {
        // Buttons are chosen by the first fight type flag that is true, tested in this order, with
        // a lone ToTown button when none is set. Add order decides display order, because
        // ViewOnceBtn moves each button to last sibling. Example: a won tower fight gives Tower on
        // btnY1, ToTown on btnR1 and NextTower on btnY2, in that sibling order.
        bool startGrey = false, endGrey = false;
        BtnData data;

        List<BtnData> listData = new List<BtnData>();

        if (GameInfo.fightSType.isCopy)
        {
            FightStartCommon start = GameInfo.fightSType.fightStartCommon;
            if (start.isAct)
            {
                // 活动副本
                data = new BtnData(btnY1, ResultBtnState.ReFight, !Panel_ReadyFightAct.isCanFight(start.id));
                listData.Add(data);
                data = new BtnData(btnR1, ResultBtnState.ToTown, false);
                listData.Add(data);

                data = new BtnData(btnY2, ResultBtnState.ActiveCopy, false);
                listData.Add(data);
            }
            else
            {
                User_copy userCopy = DataPort.copy.GetSection(start.id);
                // In a regular copy win, endGrey drives ReFight and startGrey drives NextCopy.
                if (vo.win)
                {
                    bool isPassAll = DataPort.copy.isPassAll(2, 1);
                    // While isPassAll(2, 1) is false, a section of type 1 with part 1 or 2 greys
                    // both buttons outright. The isCanFight checks below are then skipped, since
                    // each runs only while its flag is still false. Example: type 1, part 2, not
                    // all passed gives ReFight and NextCopy both grey.
                    if (!isPassAll)
                    {
                        if ((userCopy.baseData.type == 1) && (userCopy.baseData.part == 1 || userCopy.baseData.part == 2))
                        {
                            startGrey = true;
                            endGrey = true;
                        }
                    }
                    if (!endGrey)
                    {
                        if (!Panel_ReadyFight.isCanFight(start.id))
                        {
                            endGrey = true;
                        }
                    }
                    if (!startGrey)
                    {
                        // NextCopy greys when start.nextPass cannot be fought, even if the current
                        // section can.
                        if (!Panel_ReadyFight.isCanFight(start.nextPass))
                        {
                            startGrey = true;
                        }
                    }
                    data = new BtnData(btnY1, ResultBtnState.ReFight, endGrey);
                    listData.Add(data);
                    data = new BtnData(btnR1, ResultBtnState.ToTown, false);
                    listData.Add(data);

                    data = new BtnData(btnY2, ResultBtnState.NextCopy, startGrey);
                    listData.Add(data);
                }
                else
                {
                    data = new BtnData(btnY1, ResultBtnState.ReFight, !Panel_ReadyFight.isCanFight(start.id));
                    listData.Add(data);
                    data = new BtnData(btnR1, ResultBtnState.ToTown, false);
                    listData.Add(data);

                    data = new BtnData(btnY2, ResultBtnState.ToCopy, false);
                    listData.Add(data);
                }

            }
        }
        else if (GameInfo.fightSType.isLadder)
        {
            data = new BtnData(btnR1, ResultBtnState.ToTown, false);
            listData.Add(data);

            data = new BtnData(btnY1, ResultBtnState.ToLadder, false);
            listData.Add(data);
        }
        else if (GameInfo.fightSType.isMaid)
        {
            data = new BtnData(btnR1, ResultBtnState.ToTown, false);
            listData.Add(data);

            data = new BtnData(btnY1, ResultBtnState.Maid, false);
            listData.Add(data);
        }
        else if (GameInfo.fightSType.isMine)
        {
            data = new BtnData(btnR1, ResultBtnState.ToTown, false);
            listData.Add(data);

            data = new BtnData(btnY1, ResultBtnState.Mine, false);
            listData.Add(data);
        }
        else if (GameInfo.fightSType.isTower)
        {
            if (vo.win)
            {
                data = new BtnData(btnY1, ResultBtnState.Tower, false);
                listData.Add(data);
                data = new BtnData(btnR1, ResultBtnState.ToTown, false);
                listData.Add(data);

                data = new BtnData(btnY2, ResultBtnState.NextTower,false);
                listData.Add(data);
            }
            else
            {
                data = new BtnData(btnY1, ResultBtnState.ReTower, false);
                listData.Add(data);
                data = new BtnData(btnR1, ResultBtnState.ToTown, false);
                listData.Add(data);

                data = new BtnData(btnY2, ResultBtnState.Tower, false);
                listData.Add(data);
            }
        }
        else if (GameInfo.fightSType.isBay)
        {
            data = new BtnData(btnR1, ResultBtnState.ToTown, false);
            listData.Add(data);

            data = new BtnData(btnY1, ResultBtnState.Bay, false);
            listData.Add(data);
        }
        else if (GameInfo.fightSType.isBossGuild)
        {
            // Refight is greyed once userGuildBoss.num is zero or below. The middle button leads
            // to Guild rather than ToTown.
            data = new BtnData(btnY1, ResultBtnState.ReFightBossGuild, DataPort.guild.userGuildBoss.num <= 0);
            listData.Add(data);
            data = new BtnData(btnR1, ResultBtnState.Guild, false);
            listData.Add(data);

            data = new BtnData(btnY2, ResultBtnState.BossGuild, false);
            listData.Add(data);
        }
        else if (GameInfo.fightSType.isBossWorld)
        {
            data = new BtnData(btnR1, ResultBtnState.ToTown, false);
            listData.Add(data);

            data = new BtnData(btnY1, ResultBtnState.BossWorld, false);
            listData.Add(data);
        }
        else if (GameInfo.fightSType.isBossWorldHelp)
        {
            data = new BtnData(btnR1, ResultBtnState.ToTown, false);
            listData.Add(data);

            data = new BtnData(btnY1, ResultBtnState.BossWorld, false);
            listData.Add(data);
        }
        else if (GameInfo.fightSType.isMonster)
        {
            data = new BtnData(btnR1, ResultBtnState.ToTown, false);
            listData.Add(data);

            data = new BtnData(btnY1, ResultBtnState.Monster, false);
            listData.Add(data);
        }
        else if (GameInfo.fightSType.isGuild)
        {
            // Only btnY1 is listed here, so btnR1, the hold button, stays hidden after ViewBtn.
            data = new BtnData(btnY1, ResultBtnState.GuildFight, false);
            listData.Add(data);
        }
        else
        {
            // default
            data = new BtnData(btnR1, ResultBtnState.ToTown, false);
            listData.Add(data);
        }

        return listData;
    }

    private void Awake()
    {
        btnR1.gameObject.SetActive(false);
        btnR2.gameObject.SetActive(false);
        btnY1.gameObject.SetActive(false);
        btnY2.gameObject.SetActive(false);
    }

    public override void Init(FightEndVo _vo)
    {
        base.Init(_vo);
        ViewBtnInit();
    }

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        // NextSecond restarts itself and stores each new handle in coroNextSecond, so this stops
        // the live link. Otherwise its final step could replace listBtnData and re-show the hold
        // button over the new set.
        if (coroNextSecond != null)
        {
            StopCoroutine(coroNextSecond);
            coroNextSecond = null;
        }

        SetBtnState();
        ViewBtn();
        ViewTip();
    }

    private void ViewBtnInit()
    {
        btnR1.gameObject.SetActive(false);
        btnR2.gameObject.SetActive(false);
        btnY1.gameObject.SetActive(false);
        btnY2.gameObject.SetActive(false);

        #region Hold
        // Puts the panel in its waiting state: only btnR1 is visible, greyed and showing the
        // countdown.
        listBtnData  = new List<BtnData>();
        listBtnData.Add(new BtnData(_btnHold, ResultBtnState.ToTownNoData, true));

        _btnHold = btnR1; // 初始化btn
        _btnHold.gameObject.SetActive(true);
        _txtHold = _btnHold.gameObject.GetComponentInChildren<Text>();
        _time = TIME_HOLD;
        Func.SetGrey(_btnHold.gameObject, true);

        coroNextSecond = StartCoroutine(NextSecond());
        #endregion

    }

    private Coroutine coroNextSecond;
    private IEnumerator NextSecond()
    {
        // Once _time is below zero, the list becomes a single ungreyed ToTownNoData entry on the
        // hold button and the chain ends. Otherwise it shows the seconds, waits one second,
        // decrements and starts a fresh copy of itself.
        if (_time < 0)
        {
            listBtnData = new List<BtnData>();
            listBtnData.Add(new BtnData(_btnHold, ResultBtnState.ToTownNoData, false));
            ViewOnceBtn(listBtnData[0]);
            Func.SetGrey(_btnHold.gameObject, false);
            yield break;
        }

        _txtHold.text = _time + "秒";
        yield return new WaitForSeconds(1f);
        _time--;
        coroNextSecond = null;
        coroNextSecond = StartCoroutine(NextSecond());
    }

    private void SetBtnState()
    {
        listBtnData = ConfigBtn();
    }

    private void ViewBtn()
    {
        int status = MissionListController.MainMissionStatus();
        // The hold button is hidden first. Because it is btnR1, it reappears whenever the new list
        // includes btnR1.
        _btnHold.gameObject.SetActive(false);
        foreach (BtnData data in listBtnData)
        {
            ViewOnceBtn(data);
            // When MainMissionStatus() returns 4, redClose moves under the ToTown button, keeping
            // its local layout. It is ungreyed after the move.
            if(status == 4 && data.state == ResultBtnState.ToTown)
            {
                redClose.SetActive(true);
                redClose.transform.SetParent(data.btn.transform, false);
                Func.SetGrey(redClose, false);
            }
        }
    }

    // 战斗后武道副本
    private void ViewTip()
    {
        if (GameInfo.fightSType.isCopy)
        {
            FightStartCommon vo = GameInfo.fightSType.fightStartCommon;
            // The guide step starts only for a non-activity copy whose lastPassMission holds no
            // true, whose copyID is 1012 and whose starMissionStatus contains "1". It anchors to
            // this GameObject under "Main".
            if (!vo.isAct && !vo.lastPassMission.Contains(true)) 
            {
                User_copy data = vo.data as User_copy;
                if (data.copyID == 1012 && data.starMissionStatus.Contains("1"))
                {
                    WeakTip.Show();
                    WeakTip.setVOToStep(new Weak.Step.WeakTip_StepFightNext(), true);
                    WeakTip.onClickBtnNext(this.gameObject, "Main");
                }
            }
        }
    }

    private void ViewOnceBtn(BtnData data)
    {
        data.btn.gameObject.SetActive(true);
        // Moving to last sibling lets call order set display order. Grey is set both ways so a
        // reused button never keeps an earlier grey state.
        data.btn.transform.SetAsLastSibling();

        Text text = data.btn.GetComponentInChildren<Text>();

        if (text)
        {
            text.text = FightResult.State2Str(data.state);
        }

        if(data.grey)
        {
            Func.SetGrey(data.btn.gameObject, true);
        }
        else
        {
            Func.SetGrey(data.btn.gameObject, false);
        }
    }

    /// <summary>
    /// 得分界面最下点击
    /// </summary>
    /// <param name="state"></param>
    public void OnClick(ResultBtnState state)
    {


        // Forwards the button of the first entry with this state, or null when none matches.
        Button btn = null;
        foreach (BtnData data in listBtnData)
        {
            if (data.state == state)
            {
                btn = data.btn;
                break;
            }
        }
        OnClick(btn);
    }

    public void OnClick(Button btn)
    {
        if (!isCanClickFight)
        {
            return;
        }
        // The lock is taken before the lookup, so a greyed or unlisted button also starts the
        // two-second wait.
        isCanClickFight = false;
        StartCoroutine(delaySetBtnClick());
        for (int i = 0, max = listBtnData.Count; i < max; i++)
        {
            if (listBtnData[i].btn == btn)
            {
                // A greyed entry only shows FightResult.TipInGrey and leaves the panel open.
                if (listBtnData[i].grey)
                {
                    FightResult.TipInGrey(listBtnData[i]);
                    return;
                }

                WeakTip.onClickBtnNext(null, "FightNextBtn");
                // The panel is closed before the state is dispatched to FightResult.OnResultBtn.
                base.frBase.Close();
                FightResult.OnResultBtn(listBtnData[i].state);
                break;
            }
        }
    }

    IEnumerator delaySetBtnClick()
    {
        yield return new WaitForSeconds(2f);
        isCanClickFight = true;
    }
}
