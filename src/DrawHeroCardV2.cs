/*
 * Runs the hero and equipment summon screen: it reads the single and ten-draw spar costs from base
 * config, opens the tab picked by the entry parameter, and routes button clicks to server draw
 * requests. Each request is throttled by server time. The reply callbacks parse the award strings
 * and pass the looked-up pets or equipment to CardAnimManager, with the same click method as the
 * callback. Extra hero awards pile up in a list until showExpAward merges them into one string,
 * which Update shows a few frames later. Update also switches the single hero button between free
 * and paid using the box countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static DataPort;

public class DrawHeroCardV2 : MonoBehaviour
{
    [SerializeField]
    List<Button> m_ButtonList = new List<Button>();
    [SerializeField]
    private GameObject m_HeroOneFreeChou;
    [SerializeField]
    private GameObject m_HeroOneCountDown;
    [SerializeField]
    private Text txt_HeroOneTimeText;
    [SerializeField]
    private GameObject m_HeroOneCostAll;
    [SerializeField]
    private Text txt_HeroOneSpar;

    [SerializeField]
    private Text txt_HeroTenSparText;
    [SerializeField]
    private Text txt_HeroTenRunNumText;

    [SerializeField]
    TabController tabCtrlTW;

    [SerializeField]
    GameObject btnsCH;
    [SerializeField]
    GameObject btnTW;

    [SerializeField]
    BtnManager btns;
    [SerializeField]
    CardHeroPanel heroPanel;
    [SerializeField]
    CardHeroNormal_TW heroPanelNormalTW;
    [SerializeField]
    CardHeroLimit_TW heroPanelLimitTW;
    /// <summary>
    /// Red-dot markers, all hidden in Awake.
    /// </summary>
    [SerializeField]
    RectTransform[] reds;
    #region 资源音效
    private GameObject sound_WinRes = null;
    #endregion

    /// <summary>
    /// Which tab to open, set by OnBeforeEnter before Start reads it; it is compared against the
    /// Type_* values below.
    /// </summary>
    private int currType = 1;
    /// <summary>
    /// Award string of the most recent draw reply, reset at the start of each reply handler.
    /// </summary>
    private string cardAwards;

    /// <summary>
    /// Created in Start and used by every draw request, so no draw can be sent before Start has
    /// run.
    /// </summary>
    public static DrawCardModel data;
    /// <summary>
    /// Server time of the last accepted draw request. The reply handlers set it back to let the
    /// next request through sooner.
    /// </summary>
    private int currTime;

    private int oneEquipSpar;
    private int oneHeroSpar;
    private int tenEquipSpar;
    private int tenHeroSpar;

    /// <summary>
    /// Extra award entries of the form "key:amount", added by each hero draw reply and emptied by
    /// showExpAward.
    /// </summary>
    List<String> expStr = new List<String>();

    /// <summary>
    /// Frames left before showAwardStr is shown; Update counts it down to zero.
    /// </summary>
    public int showAwardTime;
    private string showAwardStr = string.Empty;
    public static DrawHeroCardV2 instance;

    public static int Type_Hero = 1;
    public static int Type_Equip = 2;
    public static int Type_Card = 3;
    public static int Type_Limit = 4;


    CardDrawController drawCard;
    void Awake()
    {
        MainTop.SetMoneyTypeDic(1218, true);
        MainTop.SetMoneyTypeDic(1219, true);
        btnsCH.gameObject.SetActive(false);
        btnTW.gameObject.SetActive(true);
        foreach (RectTransform rect in reds)
        {
            rect.gameObject.SetActive(false);
        }
        // Each config value is split on ':' and the second field is parsed as the spar cost, so
        // "x:300" gives 300. A value with fewer than two fields throws here.
        oneEquipSpar = Convert.ToInt32(DataPort.BaseInit.cardOneEquip.ToArray(':', true, true)[1]);
        oneHeroSpar = Convert.ToInt32(DataPort.BaseInit.cardOneHero.ToArray(':', true, true)[1]);
        tenEquipSpar = Convert.ToInt32(DataPort.BaseInit.cardTenEquip.ToArray(':', true, true)[1]);
        tenHeroSpar = Convert.ToInt32(DataPort.BaseInit.cardTenHero.ToArray(':', true, true)[1]);
        // instance is set only after the costs are parsed, so it stays unset if parsing throws.
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Hides the monster card main view while this screen exists; OnDestroy shows it again.
        if (MonsterCardMain.instances)
        {
            MonsterCardMain.instances.setVisible(false);
        }
        // A fresh model is created each time the screen starts, replacing the static one.
        data = new DrawCardModel();
        m_HeroOneCountDown.gameObject.SetActive(false);
        m_HeroOneCostAll.gameObject.SetActive(false);
        m_HeroOneFreeChou.gameObject.SetActive(false);
        InitEvent();
        txt_HeroTenSparText.text = tenHeroSpar.ToString("N0");
        txt_HeroTenRunNumText.text = DataPort.box.userBoxData.num.ToString("N0");
        // currType 1 opens the normal hero tab. Type_Equip and Type_Card open tab 2 only when
        // their function is unlocked, and otherwise fall back to the hero tab. Any other value
        // opens no tab.
        if (currType == DrawHeroCardV2.Type_Hero)
        {
            tabCtrlTW.OnSwitchTab(0);
            btns.selectIndex(0);
            onClickHero();
        }
        else if (currType == DrawHeroCardV2.Type_Equip)
        {
            if (OpenFunc.IsOpen(BtnFuncCellType.c抽卡装备))
            {
                tabCtrlTW.OnSwitchTab(2);
                btns.selectIndex(1);
                onClickLimit();
            }
            else
            {
                tabCtrlTW.OnSwitchTab(0);
                btns.selectIndex(0);
                onClickHero();
            }
        }
        else if (currType == DrawHeroCardV2.Type_Limit)
        {
            // Tab 1 is selected first, then replaced at once by tab 2 or tab 0 depending on
            // whether the limited summon is open.
            tabCtrlTW.OnSwitchTab(1);
            if (OpenFunc.IsOpen(BtnFuncCellType.z限时召唤))
            {
                tabCtrlTW.OnSwitchTab(2);
                onClickLimit();
            }
            else
            {
                tabCtrlTW.OnSwitchTab(0);
                onClickHero();
            }
        }
        else if (currType == DrawHeroCardV2.Type_Card)
        {
            if (OpenFunc.IsOpen(BtnFuncCellType.t图鉴抽卡))
            {
                tabCtrlTW.OnSwitchTab(2);
                btns.selectIndex(1);

                OnClickCardDraw();
            }
            else
            {
                tabCtrlTW.OnSwitchTab(0);
                btns.selectIndex(0);
                onClickHero();
            }
        }
        Teach.StepNext(8, -1);
    }
    public void OnBeforeEnter()
    {
        // Reads the entry parameter for "ChouCardV2". It is cast straight to int, so any other
        // boxed type throws; with no parameter the hero tab is used.
        object param = UIViewPipeline.Get("ChouCardV2", false);
        if (param != null)
        {
            currType = (int)param;
        }
        else
        {
            currType = 1;
        }
        ControllerScene.instance.setShowHideScene(false, false);
    }



    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Stops a pending Invoke of "SetIsTurn" so it cannot fire while the screen is inactive.
        CancelInvoke("SetIsTurn");
    }

    //角色
    public void onClickHero()
    {
        heroPanelNormalTW.gameObject.SetActive(true);
        heroPanelLimitTW.gameObject.SetActive(false);
        heroPanel.gameObject.SetActive(false);
        heroPanelNormalTW.onVisible();
        if (drawCard != null)
        {
            drawCard.gameObject.SetActive(false);
        }
    }

    //限时
    public void onClickLimit()
    {
        heroPanelLimitTW.gameObject.SetActive(true);
        heroPanelLimitTW.onVisible();
        heroPanelNormalTW.gameObject.SetActive(false);
        heroPanel.gameObject.SetActive(false);
        if (drawCard != null)
        {
            drawCard.gameObject.SetActive(false);
        }
    }

    public void OnClickCardDraw()
    {
        // The first call loads the CardDraw prefab asynchronously, and drawCard stays null until
        // the load callback runs. A second click before then starts another load.
        if (drawCard == null)
        {
            AppLoad.LoadAsset("town/ui", "CardDraw", delegate
            {
                GameObject o = LoadManager.GetBundleAsset<GameObject>("town/ui", "CardDraw");
                CardDrawController drawCardt = GameObject.Instantiate(o).GetComponent<CardDrawController>();
                // Passing false keeps the prefab's own local layout under this transform.
                drawCardt.transform.SetParent(this.transform, false);
                drawCard = drawCardt;
            });

            heroPanelNormalTW.gameObject.SetActive(false);
            heroPanelLimitTW.gameObject.SetActive(false);
            heroPanel.gameObject.SetActive(false);
        }
        else
        {
            //旧的步骤不显示
            heroPanelNormalTW.gameObject.SetActive(false);
            heroPanelLimitTW.gameObject.SetActive(false);
            heroPanel.gameObject.SetActive(false);
            drawCard.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing is refreshed until box data exists.
        if (box.userBoxData == null)
        {
            return;
        }
        // A positive oneET means the free single draw is still cooling down, so the countdown and
        // spar price are shown. Zero or below shows the free-draw marker.
        if (box.userBoxData.oneET > 0)
        {
            m_HeroOneCountDown.gameObject.SetActive(true);
            if (txt_HeroOneTimeText != null)
            {
                txt_HeroOneTimeText.text = Language.Get(20003, new string[] { Func.dateFormat("xx:xx:xx", (int)box.userBoxData.oneET) }, '#');
            }
            m_HeroOneFreeChou.gameObject.SetActive(false);
            m_HeroOneCostAll.SetActive(true);
            if (txt_HeroOneSpar != null)
            {
                txt_HeroOneSpar.text = oneHeroSpar.ToString();
            }
        }
        else
        {
            m_HeroOneCountDown.gameObject.SetActive(false);
            m_HeroOneCostAll.gameObject.SetActive(false);
            m_HeroOneFreeChou.gameObject.SetActive(true);
        }
        // When the countdown reaches zero, the merged award list is shown once and the string is
        // cleared, so later frames show nothing.
        if (showAwardTime > 0)
        {
            showAwardTime--;
            if (showAwardTime == 0 && !showAwardStr.Equals(string.Empty))
            {
                tip.ViewAwardList(showAwardStr);
                showAwardStr = string.Empty;
            }
        }
    }

    void InitEvent()
    {
        for (int i = 0; i < m_ButtonList.Count; i++)
        {
            Button btn = m_ButtonList[i];
            // btn is declared inside the loop, so each listener captures its own button rather
            // than the last one.
            btn.onClick.AddListener(() => OnClick(btn.gameObject));
        }
    }
    private void OnClick(GameObject btn)
    {
        // Dispatch goes by GameObject name; a button whose name is not listed does nothing.
        switch (btn.name)
        {
            case "HeroFreeOneButton":
                {
                    ClickOneHeroButton();
                    break;
                }
            case "HeroFreeTenButton":
                {
                    ClickTenHeroButton();
                    break;
                }
            case "EquipFreeOneButton":
                {
                    ClickOneEquipButton();
                    break;
                }
            case "EquipTenButton":
                {
                    ClickTenEquipButton();
                    break;
                }
        }
    }

    public void ClickOneHeroButton()
    {
        // The spar check applies only while the free draw is cooling down. When oneET is zero or
        // below, the draw is sent without checking spar.
        if (box.userBoxData.oneET > 0 && oneHeroSpar > user.data.spar)
        {
            tip.ViewAnswerGo(Language.Get(8, null, '#'), Language.Get(4, null, '#'), delegate
            {
                if (CardAnimManager.instance)
                {
                    CardAnimManager.instance.Close();
                }
                OpenRecharge();
            }, null);
            return;
        }
        // Rejects clicks less than 3 server-time units after the last accepted request. For
        // example, if currTime is 100, a click at 102 is dropped and one at 103 goes through.
        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        CardAnimManager.setListOld();
        data.PumpHeroCard("Box.getOneCard", DrawOneHeroCard);
    }

    void OpenRecharge()
    {
        MainController.OpenUI("Charge");
    }
    private void DrawOneHeroCard(LitJson.JsonData obj)
    {
        cardAwards = string.Empty;
        // Extra awards are only collected here; showExpAward displays them later.
        if (obj.Keys.Contains("awards_extra"))
        {
            string[] extraAwrds = obj["awards_extra"].ToString().ToArray(',', true, true);
            for (int i = 0; i < extraAwrds.Length; i++)
            {
                expStr.Add(extraAwrds[i]);
            }
        }
        if (obj.Keys.Contains("awards"))
        {
            cardAwards = obj["awards"].ToString();
            // ClickOneHeroButton is passed as the animation callback, so the animation manager can
            // start the same single draw again.
            showHeroEff(cardAwards, ClickOneHeroButton);
            Teach.StepNext(8, -1);
        }
        print("获得角色奖励: " + cardAwards);
        txt_HeroTenRunNumText.text = box.userBoxData.num.ToString();
        // Setting currTime two units back means the next request is allowed one unit after the
        // reply. A reply at 200 gives 198, so a click at 201 passes.
        currTime = Singleton.Instance.curServerTime - 2;
    }


    public void ClickOneEquipButton()
    {
        if (box.userBoxData.equipOneET > 0 && oneEquipSpar > user.data.spar)
        {
            tip.ViewAnswerGo(Language.Get(8, null, '#'), Language.Get(4, null, '#'), delegate
            {
                if (CardAnimManager.instance)
                {
                    CardAnimManager.instance.Close();
                }
                OpenRecharge();
            }, null);
            return;
        }
        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        data.PumpHeroCard("Box.getEquipBox", DrawOneEquipCard);
    }
    private void DrawOneEquipCard(LitJson.JsonData obj)
    {
        cardAwards = string.Empty;
        if (obj.Keys.Contains("award"))
        {
            cardAwards = obj["award"].ToString();
            showEquipEff(cardAwards, ClickOneEquipButton);
        }
        print("获得装备奖励: " + cardAwards);
        currTime = Singleton.Instance.curServerTime - 2;
    }


    void ClickCardCallBack()
    {
        transform.gameObject.SetActive(true);
    }

    private void showHeroEff(string cardAwards, System.Action cbFunc)
    {
        // Each comma-separated entry is cut at ':', then its first part at '_', and the second
        // piece is the pet id. For example, "p_1005:1" gives 1005.
        string[] eChou = cardAwards.ToArray(',', true, true);
        List<int> pidList = new List<int>();
        for (int i = 0; i < eChou.Length; i++)
        {
            pidList.Add(Convert.ToInt32(eChou[i].ToArray(':', true, true)[0].ToArray('_', true, true)[1]));
        }
        List<User_pet> userPetList = new List<User_pet>();
        for (int i = 0; i < pidList.Count; i++)
        {
            // Looks up the user's pet for each id; whatever the lookup returns, including null, is
            // passed on to the animation.
            userPetList.Add(pet.GetUserPetPID(pidList[i]));
        }
        CardAnimManager.onShowHeroEff(userPetList, cbFunc, false, null, true);
    }


    public void showExpAward()
    {
        // Opens the draw throttle one unit from now, the same as a draw reply does.
        currTime = Singleton.Instance.curServerTime - 2;
        showAwardStr = string.Empty;
        if (expStr == null || expStr.Count == 0)
        {
            return;
        }
        List<string> keys = new List<string>();
        List<int> values = new List<int>();
        // Merges entries with the same key by adding their amounts in first-seen order. For
        // example, "a:10", "b:5", "a:3" becomes "a:13,b:5". A non-numeric amount makes int.Parse
        // throw.
        for (int i = 0; i < expStr.Count; i++)
        {
            string[] awardArr = expStr[i].ToArray(':', true, true);
            int index = keys.IndexOf(awardArr[0]);
            if (index == -1)
            {
                keys.Add(awardArr[0]);
                values.Add(int.Parse(awardArr[1]));
            }
            else
            {
                values[index] += int.Parse(awardArr[1]);
            }
        }
        for (int i = 0; i < keys.Count; i++)
        {
            if (i == 0)
            {
                showAwardStr += keys[i] + ":" + values[i];
            }
            else
            {
                showAwardStr += "," + keys[i] + ":" + values[i];
            }
        }
        // The merged list appears five Update frames later; expStr is emptied so the same awards
        // are not merged again.
        showAwardTime = 5;
        expStr.Clear();
    }

    private void showEquipEff(string cardAwards, System.Action cbFunc)
    {
        string[] eChou = cardAwards.ToArray(',', true, true);
        List<int> eidList = new List<int>();
        for (int i = 0; i < eChou.Length; i++)
        {
            eidList.Add(Convert.ToInt32(eChou[i].ToArray(':', true, true)[0].ToArray('_', true, true)[1]));
        }
        List<Base_equip> baseEquipList = new List<Base_equip>();
        for (int i = 0; i < eidList.Count; i++)
        {
			// Ids with no matching base equipment are skipped, so the animation may receive fewer
			// items than the award string lists.
			Base_equip bEqquip = DataPort.equip.ListBaseEquip.Find(p => p.id == eidList[i]);
            if(bEqquip!=null)
            {
                baseEquipList.Add(bEqquip);
            }
        }
        CardAnimManager.onShowEquipEff(baseEquipList, cbFunc);
    }

    private void RemoveCardParticle()
    {
    }
    //------------------------------10卡区域开始---------------------------------------
    public void ClickTenHeroButton()
    {
        // Ten-draws always check spar, because they have no free countdown.
        if (tenHeroSpar > user.data.spar)
        {
            tip.ViewAnswerGo(Language.Get(8, null, '#'), Language.Get(4, null, '#'), delegate
            {
                if (CardAnimManager.instance)
                {
                    CardAnimManager.instance.Close();
                }
                OpenRecharge();
            }, null);
            return;
        }
        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        CardAnimManager.setListOld();
        data.PumpHeroCard("Box.getTenCards", DrawTenHeroCard);
    }
    private void DrawTenHeroCard(LitJson.JsonData obj)
    {
        cardAwards = string.Empty;
        if (obj.Keys.Contains("err"))
        {
        }
        if (obj.Keys.Contains("awards_extra"))
        {
            string[] extraAwrds = obj["awards_extra"].ToString().ToArray(',', true, true);
            for (int i = 0; i < extraAwrds.Length; i++)
            {
                expStr.Add(extraAwrds[i]);
            }
        }
        if (obj.Keys.Contains("awards"))
        {
            cardAwards = obj["awards"].ToString();
            print("10连抽角色:" + cardAwards);
            showHeroEff(cardAwards, ClickTenHeroButton);
        }
        currTime = Singleton.Instance.curServerTime - 2;

    }
    //新的卡牌动画
    private IEnumerator toShowSceneHero(System.Action _CB)
    {
        yield return new WaitForSeconds(0.0f);
        print("10连抽角色:" + cardAwards);
        showHeroEff(cardAwards, _CB);
    }
    public void ClickTenEquipButton()
    {
        if (tenEquipSpar > user.data.spar)
        {
            tip.ViewAnswerGo(Language.Get(8, null, '#'), Language.Get(4, null, '#'), delegate
            {
                if (CardAnimManager.instance)
                {
                    CardAnimManager.instance.Close();
                }
                OpenRecharge();
            }, null);
            return;
        }
        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;

        data.PumpHeroCard("Box.getTenEquipBox", DrawTenEquipCard);
    }
    private void DrawTenEquipCard(LitJson.JsonData obj)
    {
        cardAwards = string.Empty;
        if (obj.Keys.Contains("err"))
        {
        }
        if (obj.Keys.Contains("awards"))
        {
            cardAwards = obj["awards"].ToString();
            showEquipEff(cardAwards, ClickTenEquipButton);
            print("10连抽装备:" + cardAwards);
        }
        // Here currTime is set back only one unit, so the next equipment ten-draw waits two units
        // after the reply.
        currTime = Singleton.Instance.curServerTime - 1;
    }
    //------------------------------10卡区域结束---------------------------------------
    int cc = 0;
    public void onChickClose()
    {
        // The first press closes the screen. The next two presses are ignored, and cc then wraps
        // back to 0, so the fourth press closes again.
        if (cc != 0)
        {
            cc++;
            if (cc >= 3)
            {
                cc = 0;
            }
            return;
        }
        cc++;
        MainController.CloseUI("ChouCardV2", false);
        Teach.StepNext(-1, -1);
    }

    public void onClickJumpShop()
    {
        MainController.OpenUI("Exchange", null, new ExchangeOpenVO(Exchange.TYPE_PUMPSCORE, true));
    }

    void OnDestroy()
    {
        // Besides stopping coroutines, this undoes what Awake and Start set up: the static
        // instance, the money-type flags, the spawned CardDraw child and the hidden monster card
        // view.
        StopAllCoroutines();
        instance = null;
        if (sound_WinRes != null)
        {
            Destroy(sound_WinRes.gameObject);
            sound_WinRes = null;
        }
        if(drawCard!=null)
        {
            Destroy(drawCard.gameObject);
        }
        CancelInvoke();

        if (MonsterCardMain.instances)
        {
            MonsterCardMain.instances.setVisible(true);
        }
        MainTop.SetMoneyTypeDic(1218, false);
        MainTop.SetMoneyTypeDic(1219, false);
    }

    public void OnAfterEnterState()
    {
        // Refreshes the red-dot state of each card sub-tab after entering.
        DataPort.redMessage.UpdateMessageByName("card/equip");
        DataPort.redMessage.UpdateMessageByName("card/hero");
        DataPort.redMessage.UpdateMessageByName("card/time");
        DataPort.redMessage.UpdateMessageByName("card/draw");
    }

    public void OnBeforeLeaveState()
    {
        ControllerScene.instance.setShowHideScene(true);
    }

    public void OnAfterLeaveState()
    {
        // On leaving, only the parent "card" red dot is refreshed.
        DataPort.redMessage.UpdateMessageByName("card");
    }
}
