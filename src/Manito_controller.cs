/*
 * Runs the guild Manito screen. OnBeforeEnter reads award and limit values from the base table
 * through Manito_port and sends Guild_manito.init. On the reply it stores first_manito, calls
 * updateUI and starts manitoShowtime once per second. updateUI draws the role slots and status
 * icons from DataPort.manito, and the timer counts down to the guild's manitoTime, re-requesting
 * the same data once that time passes. The static Instance lets role slots reach this screen, and
 * several handlers hide the role models while a dialog, menu or panel covers them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using Common;

public class Manito_controller : MonoBehaviour
{
    [SerializeField]
    private ManitoRole_controller[] role;
    [SerializeField]
    private Text txt_time,txt_times, txt_name, txt_award, txt_show;
    [SerializeField]
    private GameObject statusController;
    public Sprite[] statusArr;
    public Image[] statusShow;
    public Sprite[] rankArr;
    public ManitoInfo_controller info;

    [HideInInspector]
    public string goldAward;
    [HideInInspector]
    public string sparAward;
    [HideInInspector]
    public string rankAward;
    [HideInInspector]
    public int playNum;
    private string goldAwardLucky;
    private string sparAwardLcuky;

    [HideInInspector]
    public User_guild_manito first_manito;
    private int progressTime;
    private int reloadTime;
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy.
    /// </summary>
    public static Manito_controller Instance = null;
    [SerializeField]
    private GameObject fx_effects,fx_effectsStar;
    [SerializeField]
    private AudioClip[] music;
    [SerializeField]
    private GameObject position;
    [SerializeField]
    private Button btnName;

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < role.Length; i++)
        {
            ManitoRole_controller controller = role[i];
            // Every slot forwards its effect requests to OnEffShow.
            controller.onEffectShow = OnEffShow;
        }
        // Stays subscribed until OnDestroy, so playNum follows VIP changes while the screen
        // exists.
        DataPort.vip.onValueChange += OnVipCallBack;
    }

    public void OnBeforeEnter()
    {
        #region  Get Base info
        goldAward = Manito_port.getBaseDataFirst("GOLD_AWARD");
        sparAward = Manito_port.getBaseDataFirst("SPAR_AWARD");
        rankAward = Manito_port.getBaseDataFirst("RANK_AWARD");
        goldAwardLucky = Manito_port.getBaseDataFirst("LUCKY_GOLD_AWARD");
        sparAwardLcuky = Manito_port.getBaseDataFirst("LUCKY_SPAR_AWARD");
        // The play limit comes from the VIP base row for the user's VIP level.
        playNum = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip).manitoNum;
        #endregion
        JsonData data = new JsonData();
        data["gid"] = DataPort.guild.userGuild.id;
        SocketController.api("Guild_manito.init", data,
            (JsonData jd) =>
            {
                if(jd.Contains("first_manito"))
                {
                    first_manito = new User_guild_manito(jd["first_manito"]);
                }
                updateUI();
                // The countdown starts only once the first reply has been handled.
                InvokeRepeating("manitoShowtime", 0, 1);
            }
            , true);
    }

    public void updateUI()
    {
        // Remaining plays are shown as the limit minus the plays used; e.g. a limit of 5 with 2
        // used shows 3 and 5.
        txt_times.text = Language.Get(23004, new string[] { (playNum - DataPort.manito.userData.num).ToString(), playNum.ToString() });
        for (int i = 0; i < role.Length; i++)
        {
            // A slot with no list entry shows the placeholder only if it never held a player, so a
            // slot keeps its last player when the list gets shorter.
            if (i < DataPort.manito.listData.Count)
            {
                role[i].setData(DataPort.manito.listData[i],i);
            }
            else if(role[i].uData==null)
            {
                role[i].setNone(true, i);
            }
        }

        for (int i = 0; i < statusShow.Length; i++)
        {
            // Each status entry is a numeric string: 1 shows statusArr[1], 2 shows statusArr[0],
            // and any other value hides the icon.
            if (int.Parse(DataPort.manito.userData.manitoRole[i])==1)
            {
                statusShow[i].sprite = statusArr[1];
                statusShow[i].gameObject.SetActive(true);
            }
            else if(int.Parse(DataPort.manito.userData.manitoRole[i])==2)
            {
                statusShow[i].sprite = statusArr[0];
                statusShow[i].gameObject.SetActive(true);
            }
            else
            {
                statusShow[i].gameObject.SetActive(false);
            }
        }

        // Takes the value after ':' in the first ','-separated entry of the lucky spar award; e.g.
        // a:100,b:200 gives 100.
        string[] tmpArr = sparAwardLcuky.Split(new char[] { ',' })[0].Split(new char[] { ':' });
        txt_award.text = Language.Get(23005, new string[] { tmpArr[1] });
        
        // Without a first_manito, the name button is disabled and the name texts are left as they
        // were.
        if (first_manito != null)
        {
            txt_show.text = Language.Get(23006);
            txt_name.text = first_manito.name;
            btnName.interactable = true;
        }
        else
        {
            btnName.interactable = false;
        }
    }

    public void OnClickAdd()
    {
        SetRoleActive(false);
        SetStatusActive(false);

        TipDialogVo tipDialog = new TipDialogVo();
        tipDialog.isAnswer = true;
        tipDialog.content = Language.Get(23007);
        tipDialog.enterBtnName = Language.Get(23008);
        // Choosing enter restores the scene and opens the VIP view. It also hooks updateUI to the
        // before-enter event of that view's stateTransform[1], so the counts redraw when that
        // state is entered.
        tipDialog.onEnter = delegate ()
        {
            SetRoleActive(true);
            SetStatusActive(true);
            MainController.OpenUI("VIP", null, null, true, false, delegate (GameObject o) 
            {
                UIView vip = o.GetComponent<UIView>();
                vip.stateTransform[1].callBeforeEnterState.AddListener(delegate ()
                {
                    updateUI();
                });
            });
        };
        tipDialog.onCancel = delegate ()
        {
            SetRoleActive(true);
            SetStatusActive(true);
        };
        DataPort.tip.ViewDialog(tipDialog);
    }

    private void OnVipCallBack(User_vip vip)
    {
        playNum = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip).manitoNum;
        txt_times.text = Language.Get(23004, new string[] { (playNum - DataPort.manito.userData.num).ToString(), playNum.ToString() });
    }

    private void manitoShowtime()
    {
        // Runs while the refresh time is still ahead or not yet handled; once a passed manitoTime
        // has been reloaded, ticks do nothing until that value changes. For example, with
        // manitoTime 1000, server time 1001 and reloadTime 0, the label shows zero, the data is
        // re-requested and reloadTime becomes 1000, so the tick at 1002 skips.
        if (DataPort.guild.userGuild.manitoTime >= Singleton.Instance.curServerTime || reloadTime != DataPort.guild.userGuild.manitoTime)//刷新
        {
            // Clamped at zero so that a passed refresh time does not produce a negative countdown.
            progressTime = Math.Max(0, DataPort.guild.userGuild.manitoTime - Singleton.Instance.curServerTime);
            txt_time.text = Language.Get(23009, new string[] { Func.dateFormat("xx:xx:xx", progressTime, false) });
            // Re-requests data once when server time reaches or passes the refresh time.
            if (DataPort.guild.userGuild.manitoTime <= Singleton.Instance.curServerTime && reloadTime != DataPort.guild.userGuild.manitoTime)
            {
                reloadTime = DataPort.guild.userGuild.manitoTime;
                JsonData data = new JsonData();
                data["gid"] = DataPort.guild.userGuild.id;
                SocketController.api("Guild_manito.init", data,
                    (JsonData jd) =>
                    {
                        if (jd.Contains("first_manito"))
                        {
                            first_manito = new User_guild_manito(jd["first_manito"]);
                        }
                        updateUI();
                    }
                    , true);
            }
        }
    }

    public void OnClickHelp()
    {
        DataPort.tip.ViewExplain(7);
    }
    public void OnClickShow()
    {
        SetRoleActive(false);
        SetStatusActive(false);
        MainController.OpenUI("ManitoIns", UIController.instance.canvasFront.gameObject);

    }

    public void OnClickName()
    {
        if (first_manito == null) return;
        if (first_manito.uid == DataPort.user.data.uid)
        {
            return;
        }
        //多做一次tip
        TipMenuData tipMenu = new TipMenuData();
        tipMenu.uid = first_manito.uid.ToString();
        tipMenu.positionTranform = position.transform;
        tipMenu.clickEnterCb = OnMenuEnter;
        tipMenu.privateChatCb = OnMenuAfter;
        tipMenu.sendFlowerCb = OnMenuAfter;
        tipMenu.userInfoFight = first_manito.fight;

        DataPort.tip.ViewTipMenu(tipMenu);
    }
    public void OnMenuEnter()
    {
        SetRoleActive(false);
        SetStatusActive(false);
    }
    public void OnMenuAfter()
    {
        SetRoleActive(true);
        SetStatusActive(true);
    }

    public void OnClickClose()
    {
        UIViewSwitcher.SetState("Manito", ViewState.Hide);
        // Closing also drops a lucky popup still pending from SetRoleEffects.
        if (IsInvoking("OnPlayLucky"))
        {
            CancelInvoke("OnPlayLucky");
        }
    }

    public void SetRoleActive(bool value)
    {
        // Only slots backed by a list entry are toggled; empty slots keep their current
        // visibility.
        for (int i = 0; i < DataPort.manito.listData.Count; i++)
        {
            role[i].visbleRole(value);
        }
    }

    public void SetStatusActive(bool value)
    {
        statusController.SetActive(value);
    }

   
    /// <summary>
    /// Plays the sound, win animation and effect for slot num. A non-empty award opens the award
    /// list, and isFirst schedules the lucky popup 1.73 seconds later.
    /// </summary>
    public void SetRoleEffects(int num,bool isLucky=false,string award="",bool isFirst=false)
    {
        SoundManager.I.PlayKeySound2D(music[0]);
        role[num].rolePlay();
        role[num].effectsShow(isLucky);
        if (award != string.Empty)
            DataPort.tip.ViewAwardList(award);
        if (isFirst)
        {
            Invoke("OnPlayLucky", 1.73f);
        }
    }

    private void OnPlayLucky()
    {
        MainController.OpenUI("ManitoLucky", UIController.instance.canvasFront.gameObject);
    }

    private void OnEffShow(Transform tf,bool lucky)
    {
        // The lucky flag picks the star effect over the plain one; both spawn under the slot's
        // effects transform.
        if(lucky)
            ObjectPoolManager.Spawn(fx_effectsStar, tf, 3);
        else
            ObjectPoolManager.Spawn(fx_effects, tf, 3);

    }

    private void OnDestroy()
    {
        Instance = null;
        first_manito = null;
        // Cancels every pending Invoke on this component, including the countdown and the lucky
        // popup.
        CancelInvoke();
        if (IsInvoking("OnPlayLucky"))
        {
            CancelInvoke("OnPlayLucky");
        }
        if (IsInvoking("manitoShowtime"))
        {
            CancelInvoke("manitoShowtime");
        }
        
        // Pairs with the subscription made in Awake.
        DataPort.vip.onValueChange -= OnVipCallBack;
    }

}
