/*
 * Runs a guild dice-betting screen. When shown, it asks the server for the current state through
 * Guild_craps.initCrops, resets the dice, fills the reward, streak, remaining-count and bonus
 * labels from DataPort, and rebuilds the ranking list from the reply. A bet is sent through
 * Guild_craps.betCrops. The reply either plays the dice animations one after another and then
 * opens a win or lose popup, or, when the per-user skip-animation preference is on, opens the
 * popup at once and sets the dice faces directly. When no bets remain, a dialog offers to buy more
 * or opens the VIP screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameGuessController : UIViewController
{
    /// <summary>
    /// Shows the guess bonus as "+N%)", where N is the Count() of the user guild's GUESS science.
    /// </summary>
    [SerializeField]
    Text txt_addPer;
    /// <summary>
    /// Slots 0 to 3 show the reward amounts for gold, consCoin, gexp and devote, in that order;
    /// UpdateUI fills them.
    /// </summary>
    [SerializeField]

    Text[] txt_awards;
    [SerializeField]
    Toggle toggle_skipAnimation;
    [SerializeField]
    Text txt_keepWinCount;
    [SerializeField]
    Text txt_leastCount;
    [SerializeField]
    Text txt_best;
    [SerializeField]
    Text txt_bestAward;
    [SerializeField]
    Text txt_todayRanking;
    /// <summary>
    /// Each die gets its array index as its id in Awake, and that id is passed back to its
    /// animation-complete callback.
    /// </summary>
    [SerializeField]
    GameGuessDiceController[] dice;

    [SerializeField]
    GameGuessListController listController;


    /// <summary>
    /// Only audio[0] is played here, once for each die as it appears.
    /// </summary>
    [SerializeField]
    AudioClip[] audio;

    int i;
    /// <summary>
    /// Server time of the last accepted bet click. OnClickResult drops any click less than one
    /// server-time unit after it; -1 lets the first click through.
    /// </summary>
    int currTime = -1;

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < dice.Length; i++)
        {
            dice[i].id = i;
        }
        // The stored preference is given its 0 default before the listener is attached, so
        // UpdateUI reads a stored value from the first refresh on.
        FirstCheckSkipAni();
        toggle_skipAnimation.onValueChanged.AddListener(OnFilterToggle);
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();

    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();

        User_guild myGuild = DataPort.guild.userGuild;

        LitJson.JsonData param = new LitJson.JsonData();

        param["gid"] = myGuild.id;

        // The reply goes to InitCallBack, which resets the dice and then fills both the labels and
        // the ranking list.
        SocketController.api("Guild_craps.initCrops", param, InitCallBack);
    }

    void InitCallBack(LitJson.JsonData obj)
    {
        StopDice();
        UpdateUI();

        UpdateGuessList(obj);
    }

    void UpdateGuessList(LitJson.JsonData obj)
    {
        if (listController.dataList == null)
        {
            listController.dataList = new System.Collections.Generic.List<GameGuessListCellVo>();
        }

        // LitJson.JsonData is cast to IDictionary so that optional keys can be tested with
        // Contains before they are read.
        System.Collections.IDictionary keys = obj;

        if (keys.Contains("rankMax"))
        {
            LitJson.JsonData maxData = obj["rankMax"];
            // With rankMax present, the top player's name fills the best text and awardMax is
            // shown as "X<n>"; without it, the no-record text and "X0" are shown.
            txt_best.text = Language.Get(23145, new string[] { (string)maxData["name"] }, '#');
            txt_bestAward.text = "X" + maxData["awardMax"].ToString();
        }
        else
        {
            txt_best.text = Language.Get(23146, null, '#');
            txt_bestAward.text = "X0";
        }

        // If rankList is missing, the list and the ranking label keep their old contents and
        // Reload is not called.
        if (keys.Contains("rankList"))
        {
            int count = 0;

            LitJson.JsonData data = obj["rankList"];

            if (data.Count > 0)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    GameGuessListCellVo cell;
                    // Existing cell objects are reused by index, and new ones are added only past
                    // the current end. For example, 5 old cells and 3 ranks means cells 0 to 2 are
                    // overwritten and the list is cut to 3 below.
                    if (listController.dataList.Count <= i)
                    {
                        cell = new GameGuessListCellVo();
                        listController.dataList.Add(cell);
                    }
                    else
                    {
                        cell = listController.dataList[i];
                    }

                    cell.playerNo = i + 1;
                    cell.name = (string)data[i]["name"];
                    cell.awards = (int)data[i]["awardToday"];
                    cell.time = (int)data[i]["num"];
                    // Only entries with a positive num count toward the first number of the
                    // "count/total" ranking text.
                    if (cell.time > 0)
                    {
                        count++;
                    }
                }

                if (listController.dataList.Count > data.Count)
                {
                    listController.dataList = listController.dataList.GetRange(0, data.Count);
                }
                //今日排名1/200
                txt_todayRanking.text = Language.Get(23147, new string[] { count.ToString(), data.Count.ToString() }, '#');
            }
            else
            {
                // An empty rankList also resets the best-player labels, even when rankMax was
                // present, and shows a 0/0 ranking.
                txt_best.text = Language.Get(23146, null, '#');
                txt_bestAward.text = "X0";

                txt_todayRanking.text = Language.Get(23147, new string[] { "0", "0" }, '#');
            }
            listController.Reload();
        }
    }

    void UpdateUI()
    {
        User_gameGuess userData = DataPort.guessGame.userGuess;

        // award is a comma-separated list of "key:amount" pairs. For example, "gold:100,gexp:5"
        // sets slot 0 to "X100" and slot 2 to "X5". Unknown keys are skipped, and slots for keys
        // that are absent keep their old text.
        var awards = DataPort.guessGame.userGuess.award.ToArray(',');
        for (int i = 0; i < awards.Length; i++)
        {
            var items = awards[i].ToArray(':');
            if (items[0] == "gold")
            {
                txt_awards[0].text = "X" + string.Format("{0:N}", items[1]);
            }
            else if (items[0] == "consCoin")
            {
                txt_awards[1].text = "X" + items[1];
            }
            else if (items[0] == "gexp")
            {
                txt_awards[2].text = "X" + items[1];
            }
            else if (items[0] == "devote")
            {
                txt_awards[3].text = "X" + items[1];
            }
        }

        // The CRAPS_TIMES row supplies the second number of the win-streak text, shown next to the
        // user's serialWin.
        Base_guild_craps craps = Singleton.Instance.DBH.SelectFirstDB<Base_guild_craps>("base_guild_craps", "type='CRAPS_TIMES'", string.Empty);
        txt_keepWinCount.text = Language.Get(23148, new string[] { userData.serialWin.ToString(), craps.value.ToString() }, '#');
        txt_leastCount.text = Language.Get(23149, new string[] { userData.GetLeastCount().ToString() }, '#');
        txt_addPer.text = "+" + (DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.GUESS).Count() + "%)");

        //用户的跳过动画设定：
        int value = PlayerPrefs.GetInt(DataPort.user.GetUser().uid.ToString() + "#guessSkipAnimoter", -1);
        // Any stored value other than 0 turns the toggle on. Setting isOn can trigger
        // OnFilterToggle, which writes the same choice back.
        toggle_skipAnimation.isOn = (value == 0 ? false : true);
        // Refreshes the red-dot markers from the most specific path up to the guild root.
        UpdateRedMessage();
    }

    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("guild/game/guess");
        DataPort.redMessage.UpdateMessageByName("guild/game");
        DataPort.redMessage.UpdateMessageByName("guild");
    }

    public void OnFilterToggle(bool isOn)
    {
        // Stores 1 or 0 under a key built from the user's uid, so each account on the device keeps
        // its own choice.
        PlayerPrefs.SetInt(DataPort.user.GetUser().uid.ToString() + "#guessSkipAnimoter", (isOn ? 1 : 0));
    }
    void FirstCheckSkipAni()
    {
        // -1 means nothing has been stored yet for this account.
        int value = PlayerPrefs.GetInt(DataPort.user.GetUser().uid.ToString() + "#guessSkipAnimoter", -1);
        //需要初始化
        if (value == -1)
        {
            PlayerPrefs.SetInt(DataPort.user.GetUser().uid.ToString() + "#guessSkipAnimoter", 0);
        }
    }

    /// <summary>
    /// 押大小   value=-1 押小 否则押大
    /// </summary>
    /// <param name="value"></param>
    public void OnClickResult(int value)
    {       
        // Throttles clicks by server time, and it does so before the remaining-count check, so a
        // blocked click is not counted as a bet.
        if (Singleton.Instance.curServerTime - currTime < 1)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;

        // When no bets remain, the click becomes a request for more bets, and nothing is sent to
        // the server.
        if (DataPort.guessGame.userGuess.GetLeastCount() <= 0)
        {
            OnClickAddNum();
            return;
        }

        LitJson.JsonData param = new LitJson.JsonData();

        param["gid"] = DataPort.guild.userGuild.id;
        // The server receives 0 for small (value -1) and 1 for big (any other value).
        param["bet"] = (value == -1 ? 0 : 1);

        SocketController.api("Guild_craps.betCrops", param, OnBetCallBack);
    }

    void OnBetCallBack(LitJson.JsonData obj)
    {
        UnityEngine.Debug.Log(LitJson.JsonMapper.ToJson(obj));
        // With animation on, input is blocked until DelayShowResult unblocks it.
        if (toggle_skipAnimation.isOn == false)
        {
            DataPort.tip.ViewBlock();

            // craps is a comma-separated list of die faces. Each die is hidden and then revealed
            // after 0.5 s times its position: 0.5, 1.0 and 1.5 s for three values.
            var values = StringExtensions.ToArray((string)obj["craps"], ',');
            for (int i = 0; i < values.Length; i++)
            {
                dice[i].gameObject.SetActive(false);
                StartCoroutine(DelayPlayDic(0.5f * (i + 1), i, values[i], obj));
            }
        }
        else
        {
            OpenResult(obj);
        }
    }

    /// <summary>
    /// The animator state name is "0" followed by the face, so a face of 5 plays state "05".
    /// </summary>
    IEnumerator DelayPlayDic(float waitSeconds, int index, string status, LitJson.JsonData obj)
    {
        yield return new WaitForSeconds(waitSeconds);
        dice[index].gameObject.SetActive(true);
        BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audio[0]);
        // Only the die at index 2 gets a completion callback, so the result popup and the unblock
        // depend on that die finishing its animation.
        if (index == 2)
        {
            PlayDice(index, "0" + status, (d) =>
            {
                StartCoroutine(DelayShowResult(obj));
            });
        }
        else
        {
            PlayDice(index, "0" + status);
        }

    }

    IEnumerator DelayShowResult(LitJson.JsonData obj)
    {
        // Waits half a second after the last die finishes before showing the popup.
        yield return new WaitForSeconds(0.5f);
        DataPort.tip.ViewUnblock();

        OpenResult(obj);
    }

    /// <summary>
    /// 结果弹窗
    /// </summary>
    /// <param name="obj"></param>
    void OpenResult(LitJson.JsonData obj)
    {
        // The values in dict are what the popup receives. For result, isBig 1 becomes 0, and any
        // other value becomes 1.
        int win = (int)obj["isWin"];
        System.Collections.Generic.Dictionary<string, object> dict = new System.Collections.Generic.Dictionary<string, object>();
        //胜利
        dict.Add("isWin", win);
        //庄后手赢 轮盘转
        dict.Add("round", ((int)obj["isDice"] == 0 ? false : true));
        //结果 大小
        dict.Add("result", (int)obj["isBig"] == 1 ? 0 : 1);
        //总点数
        dict.Add("total", (int)obj["total"]);
        //奖励
        dict.Add("awards", (string)obj["cAward"]);

        // Builds addAwards by tagging each dAward item with "#0" and each eAward item with "#1".
        // For example, dAward "gold:5" and eAward "gexp:2" give "gold:5#0,gexp:2#1" once the last
        // comma is removed.
        string awards = string.Empty;
        if (((System.Collections.IDictionary)obj).Contains("dAward"))
        {
            var dAwards = StringExtensions.ToArray((string)obj["dAward"], ',');
            for (int i = 0; i < dAwards.Length; i++)
            {
                awards += dAwards[i] + "#0,";
            }
        }
        if (((System.Collections.IDictionary)obj).Contains("eAward"))
        {
            var eAwards = StringExtensions.ToArray((string)obj["eAward"], ',');
            for (int i = 0; i < eAwards.Length; i++)
            {
                awards += eAwards[i] + "#1,";
            }

            // keep is added only when eAward exists, and it is true only when that string is not
            // empty.
            dict.Add("keep", ((string)obj["eAward"] != string.Empty ? true : false));
        }

        if (awards != string.Empty)
        {
            dict.Add("addAwards", awards.Substring(0, awards.Length - 1));//去点最后的 ','
        }

        // Picks the win or lose view from isWin. The labels are refreshed once the view's second
        // state transform has entered its state.
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, win == 1 ? "GameGuessSucceed" : "GameGuessLose", ViewState.Show, dict, true, false, false, (o) =>
        {
            UIView view = o.GetComponent<UIView>();
            view.stateTransform[1].callAfterEnterState.AddListener(() =>
           {
               UpdateUI();
           });
        });

        //如果跳过动画则设置状态
        if (toggle_skipAnimation.isOn)
        {
            // When skipping, the faces are set directly from craps, using one value per die in the
            // dice array.
            var values = StringExtensions.ToArray((string)obj["craps"], ',');
            for (int i = 0; i < dice.Length; i++)
            {
                dice[i].SetNum(int.Parse(values[i]));
            }
        }

        // The bet reply also carries ranking data, so the list is refreshed from it as it is for
        // the init reply.
        UpdateGuessList(obj);
    }

    /// <summary>
    /// 加次数
    /// </summary>
    public void OnClickAddNum()
    {
        // IsCanAddNum already shows the dialog or the tip, so the call is all this method needs.
        if (IsCanAddNum() == false)
        {
            return;
        }

    }

    /// <summary>
    /// Returns false and shows a system tip only when there is no next VIP level and no VIP extra
    /// count is left. Otherwise it shows a confirmation dialog and returns true.
    /// </summary>
    bool IsCanAddNum()
    {
        int guessTime = DataPort.guessGame.userGuess.GetVipLeastCount();
        Base_guild_craps cost = Singleton.Instance.DBH.SelectFirstDB<Base_guild_craps>("base_guild_craps", "type='EXTRA_COST'", string.Empty);
        Base_vip curVip = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
        Base_vip nextVip = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip + 1);

        if (nextVip == null && guessTime == 0)
        {
            DataPort.tip.ViewSys(Language.Get(23150, null, '#'));
            return false;
        }

        // The price is the number after ':' in the first comma-separated item of EXTRA_COST. For
        // example, "spar:50,..." gives 50.
        int value = int.Parse(cost.value.ToArray(',')[0].ToArray(':')[1]);
        var tipVo = new TipDialogVo()
        {
            isAnswer = true,
            content = guessTime > 0 ? Language.Get(23151, new string[] { value.ToString(), guessTime.ToString(), curVip.crapsNum.ToString() }, '#') : Language.Get(23152, null, '#'),
            enterBtnName = guessTime > 0 ? Language.Get(1, null, '#') : Language.Get(42005, null, '#'),
            onEnter = () =>
            {
                //钻石够消耗的情况下
                int times = DataPort.guessGame.userGuess.GetVipLeastCount();
                // The count is read again at confirm time, so a change made while the dialog was
                // open decides which branch runs.
                if (times > 0)
                {
                    // The purchase request is sent only if the user's spar covers the price;
                    // otherwise confirming does nothing.
                    if (DataPort.user.GetUser().spar >= value)
                    {
                        LitJson.JsonData param = new LitJson.JsonData();
                        SocketController.api("Guild_craps.addCropsNum", param, OnAddCallBack);
                    }
                }
                else
                {
                    MainController.OpenUI("VIP", null, null, true, false, (o) =>
                    {
                        UIView view = o.GetComponent<UIView>();
                        // Resets the dice and labels before the VIP view's second state transform
                        // enters its state, so the screen shows current counts.
                        view.stateTransform[1].callBeforeEnterState.AddListener(() =>
                       {
                           StopDice();
                           UpdateUI();
                       });
                    });
                }
            }
        };
        DataPort.tip.ViewDialog(tipVo);

        return true;
    }

    /// <summary>
    /// After extra bets are bought, the dice are reset to the default face and the labels are
    /// redrawn.
    /// </summary>
    void OnAddCallBack(LitJson.JsonData obj)
    {
        StopDice();
        UpdateUI();
    }

    public void OnClickBtnClose()
    {
        MainController.CloseUI("GameGuess");
    }

    public void OnClickBtnOpenHelp()
    {
        DataPort.tip.ViewExplain(9);
    }

    private void PlayDice(int index, string status, Action<int> onComplete = null)
    {

        dice[index].Play(status, onComplete);
    }

    /// <summary>
    /// SetNum with no argument shows face 6 on every die and stops its animator.
    /// </summary>
    private void StopDice()
    {
        for (int i = 0; i < dice.Length; i++)
        {
            dice[i].SetNum();
        }
    }
}
