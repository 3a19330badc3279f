/*
 * Drives the guild fight main window. It requests GuildFight.open, loads the reply into
 * DataPort.guildFight, and then shows either the ready panel or the end panel depending on
 * statusType. A one-second timer counts down to showtime. Once showtime has passed, the timer
 * requests the same data again, at most once every 90 seconds of server time. The radio-changed
 * event redraws the ready panel. Other windows reach this one through the static instance, and
 * GuildFightMyTeam and GuildFightToFight are refreshed or closed from here when new data arrives.
 */
using UnityEngine;
using System.Collections;
using LitJson;

using System.Collections.Generic;
using GuildFightUI;
using System;
using UnityEngine.UI;
public class GuildFightList : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever this window is not alive.
    /// </summary>
    public static GuildFightList instance;

    [SerializeField]
    GuildFightPanelReady panelReady;
    [SerializeField]
    GuildFightPanelEnd panelEnd;


    [SerializeField]
    Text txtFightNum;
    [SerializeField]
    Text txtReadyTime;

    [SerializeField]
    GuildFightTopCell topCellMy, topCellEnemy;

    [SerializeField]
    Transform SlideBlue, SlideRed;
    
    [SerializeField]
    Text txtBlue, txtRed;

    User_guild enemyGuild;
    User_guild_fight fightInfo;
    /// <summary>
    /// Server timestamp the countdown runs to; -1 means no countdown and blanks the time text.
    /// </summary>
    public int showtime = -1;
    int currTime;
    bool isMyWin;
    /// <summary>
    /// Prefix for the countdown text, chosen in openCB by statusType; a status other than 1, 2 or 3
    /// keeps the previous title.
    /// </summary>
    string timeTitle = string.Empty;
    void Awake()
    {
        txtFightNum.text = string.Empty;
        instance = this;
        // Every panel and top cell starts hidden by zero X scale and is shown only after a reply
        // arrives.
        topCellEnemy.transform.SetLocalScaleX(0);
        topCellMy.transform.SetLocalScaleX(0);
        panelReady.transform.SetLocalScaleX(0);
        panelEnd.transform.SetLocalScaleX(0);
        // If the guild level is below the fight's open level, a tip is shown and the window
        // destroys itself without requesting data.
        if (DataPort.guild.userGuild.lv < DataPort.guildFight.openLv)
        {
            DataPort.tip.ViewSys(Language.Get(23219, new string[] { DataPort.guildFight.openLv.ToString() }));
            Destroy(gameObject);
            return;
        }
        toOpen();
    }

    void Start()
    {
        // Runs updataTime immediately and then every second; OnDestroy cancels the timer and
        // removes the handler added below.
        InvokeRepeating("updataTime", 0, 1);
        DataPort.guildFight.onValueChangedRadio += updataReadyUI;
    }


    public void toOpen()
    {
        JsonData sendData = new JsonData();
        SocketController.api("GuildFight.open", sendData, openCB);
    }

    /// <summary>
    /// Server time of the last timer-driven refresh; starting at 0 lets the first refresh through.
    /// </summary>
    int serverTime=0;
    void timeOverToApi()
    {
        // Throttles refreshes to one per 90 seconds. Example: with showtime 1000, the timer first
        // gets here at 1003, refreshes and stores 1003, so the next refresh can happen only at
        // 1093 or later.
        if (Singleton.Instance.curServerTime - serverTime < 90)
            return;
        serverTime = Singleton.Instance.curServerTime;
        toOpen();
    }
    void openCB(JsonData obj)
    {
        if (obj == null)
            return;
        // DataPort.guildFight is cleared and reloaded on every reply, while missing keys leave the
        // earlier showtime, fightInfo, enemyGuild and icon lists as they were.
        DataPort.guildFight.ClearData();
        IDictionary temp = obj;
        if (temp.Contains("showtime"))
        {
            showtime =int.Parse( obj["showtime"].ToString());
        }
        if (temp.Contains("user_guild_fight"))
        {
            fightInfo = new User_guild_fight(obj["user_guild_fight"]);
        }
        if (temp.Contains("enemyguild"))
        {
            enemyGuild = new User_guild(obj["enemyguild"]);
        }
        topCellEnemy.transform.SetLocalScaleX(1);
        topCellMy.transform.SetLocalScaleX(1);
        if(enemyGuild!=null)
        topCellEnemy.setData(enemyGuild);
        topCellMy.setData(DataPort.guild.userGuild);
        DataPort.guildFight.LoadUserData(obj);
        // Status 3 takes the end-panel branch; statuses 1 and 2 get their own countdown titles and
        // show the ready panel.
        if (DataPort.guildFight.statusType != 3)
        {
            if (DataPort.guildFight.statusType == 1)
                timeTitle = Language.Get(23220);
            else if (DataPort.guildFight.statusType == 2)
                timeTitle = Language.Get(23221);
            panelReady.gameObject.SetActive(true);
            updataReadyUI();
            panelEnd.Clear();
            tipFight();
            if (GuildFightMyTeam.instance)
                GuildFightMyTeam.instance.updataUI();
        }
        else
        {
            panelEnd.gameObject.SetActive(true);
            // Open team-choice and my-team windows are closed before the result is shown.
            if (GuildFightToFight.instances)
                GuildFightToFight.instances.OnClickClose();
            if (GuildFightMyTeam.instance)
                GuildFightMyTeam.instance.onClickClose();
            timeTitle = Language.Get(23222);
            if (temp.Contains("win"))
                isMyWin = int.Parse(temp["win"].ToString()) == 1 ? true : false;
            if (temp.Contains("myuserlist"))
            {
                // The JSON arrays are copied into plain lists that updataEndUI hands to the end
                // panel.
                listIconMy = new List<JsonData>();
                JsonData Mylist = temp["myuserlist"] as JsonData;
                for (int i = 0; i < Mylist.Count; i++)
                {
                    listIconMy.Add(Mylist[i]);
                }
            }
            if (temp.Contains("enemyuserlist"))
            {
                listIconEnemy = new List<JsonData>();
                JsonData Enemylist = temp["enemyuserlist"] as JsonData;
                for (int i = 0; i < Enemylist.Count; i++)
                {
                    listIconEnemy.Add(Enemylist[i]);
                }
            }
            updataEndUI();
            panelReady.Clear();
        }




    }
  
    /// <summary>
    /// Refreshes the red-dot entries from the deepest path up to the root.
    /// </summary>
    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("guild/game/battle/empty", null);
        DataPort.redMessage.UpdateMessageByName("guild/game/battle/bating", null);
        DataPort.redMessage.UpdateMessageByName("guild/game/battle", null);
        DataPort.redMessage.UpdateMessageByName("guild/game", null);
        DataPort.redMessage.UpdateMessageByName("guild", null);
    }

    /// <summary>
    /// Acts only in status 2. In the pair from AgainFight, list[0] is the own team and list[1] is
    /// passed with it to GoToFight.
    /// </summary>
    public void tipFight()
    {
        if (DataPort.guildFight.statusType != 2)
            return;
        List<User_guild_fight_team> list = DataPort.guildFight.AgainFight();
        if (list != null)
        {
          
                //我的队伍
                if (list[0].isfight && list[0].starttime-Singleton.Instance.curServerTime<=0)
                {
                    // Reached when the own team is flagged as fighting and its start time has
                    // passed; both prompt buttons release it with a type 0 request.
                    Action cbOK = () =>
                    {
                        unlockFight(list[0].id);
                    };
                    DataPort.tip.ViewAnswer(Language.Get(23223), cbOK, cbOK);
                }
                else
                {
                    Action cbOK = () =>
                    {
                       
                        JsonData data = new JsonData();
                        data["id"] = list[0].id;
                        data["type"] = 1;
                        // Type 1 asks for the fight. The reply must carry players, otherwise a tip
                        // is shown and no fight starts.
                        SocketController.api("GuildFight.ask",data,(cbd)=>
                        {
                            FightPlayerVO vo = null;
                            if ((cbd as IDictionary).Contains("players"))
                            {
                                 vo = new FightPlayerVO();
                                 vo.SetData(cbd["players"], FightStartTypeEnum.Guild);
                            }
                            if (vo == null)
                            {
                                DataPort.tip.ViewSys(Language.Get(31049));
                                return;
                            }
                            DataPort.guildFight.GoToFight(list[0], list[1],vo);

                        });
                        
                       
                    };
                    // Declining releases the team with a type 0 request.
                    Action cbNO = () =>
                    {
                        unlockFight(list[0].id);
                    };
                    DataPort.tip.ViewAnswer(Language.Get(23224), cbOK, cbNO);
                }

            
        }
    }
    /// <summary>
    /// Sends GuildFight.ask with type 0 for the given team id and ignores the reply.
    /// </summary>
    void unlockFight(int myid)
    {
        JsonData data = new JsonData();
        data["id"] = myid;
        data["type"] = 0;
        SocketController.api("GuildFight.ask", data, (cbd) =>
        {

        });
    }
    void updataTime()
    {
        if (showtime != -1)
        {
            
            // Example: showtime 5000 and server time 4700 give 300 seconds shown as a countdown.
            // At -1 and -2 the text is left unchanged; from -3 on, each tick tries the throttled
            // refresh and shows zeros.
            currTime = showtime - Singleton.Instance.curServerTime;

            if (currTime >= 0)
            {
                 txtReadyTime.text = timeTitle + Func.dateFormat("xx:xx:xx", currTime);
            }
            else if(currTime<-2)
            {
                 timeOverToApi();
                 txtReadyTime.text = timeTitle + "00:00:00";
            }
        }
        else
        {
            txtReadyTime.text = string.Empty;
        }
    }


    /// <summary>
    /// Also runs on every onValueChangedRadio event.
    /// </summary>
    void updataReadyUI()
    {
        panelEnd.transform.SetLocalScaleX(0);
        panelReady.transform.SetLocalScaleX(1);
        List<User_guild_fight_team> listMy=DataPort.guildFight.ListMyTeam;
        List<User_guild_fight_team> listEnemy=DataPort.guildFight.ListEnemyTeam;
        int lifeMy= getLife(listMy);
        int lifeEnemy = getLife(listEnemy);
        txtBlue.text = lifeMy.ToString();
        txtRed.text =lifeEnemy.ToString();
        // The bars show each side's share of surviving teams. Example: 3 alive against 1 gives
        // 0.75 and 0.25. With no survivors on either side the divisor becomes 1, so both bars are
        // 0 instead of NaN.
        float all = (float)(lifeMy + lifeEnemy);
        if (all == 0)
            all = 1;
        float bi1 = lifeMy / all;
        float bi2 = (float)lifeEnemy / all;
        SlideBlue.SetLocalScaleX(bi1);
        SlideRed.SetLocalScaleX(bi2);
        panelReady.setData(listMy,listEnemy);
        // The title built from fightInfo.season and num needs fightInfo, which stays null until a
        // reply contains user_guild_fight.
        if(fightInfo!=null)
         txtFightNum.text = Language.Get(23218, new string[] { fightInfo.season.ToString(), fightInfo.num.ToString() });
        UpdateRedMessage();
      
    }

    /// <summary>
    /// Filled only in the end branch of openCB and passed as icon data for the member rows.
    /// </summary>
    List<JsonData> listIconMy;
    List<JsonData> listIconEnemy;
    /// <summary>
    /// Same survivor bars as updataReadyUI, plus the member lists, the win flag and the icon lists
    /// for the end panel.
    /// </summary>
    void updataEndUI()
    {

        panelEnd.transform.SetLocalScaleX(1);
        panelReady.transform.SetLocalScaleX(0);
        List<User_guild_member> listMyMenber = DataPort.guildFight.ListMyMenber;
        List<User_guild_member> listEnemyMenber = DataPort.guildFight.ListEnemyMenber;
        List<User_guild_fight_team> listMy = DataPort.guildFight.ListMyTeam;
        List<User_guild_fight_team> listEnemy = DataPort.guildFight.ListEnemyTeam;
        int lifeMy = getLife(listMy);
        int lifeEnemy = getLife(listEnemy);
        txtBlue.text = lifeMy.ToString();
        txtRed.text = lifeEnemy.ToString();
        float all = (float)(lifeMy + lifeEnemy);
        if (all == 0)
            all = 1;
        float bi1 = lifeMy / all;
        float bi2 = (float)lifeEnemy / all;
        SlideBlue.SetLocalScaleX(bi1);
        SlideRed.SetLocalScaleX(bi2);
        panelEnd.setData(listMyMenber, listEnemyMenber, isMyWin,listIconMy,listIconEnemy);
        if (fightInfo != null)
            txtFightNum.text = Language.Get(23218, new string[] { fightInfo.season.ToString(), fightInfo.num.ToString() });

        UpdateRedMessage();

    }

   


    //获取队伍存活
    public int getLife(List<User_guild_fight_team> _list)
    {
        int life = 0;
        // Counts teams that still have a living member; an empty list gives 0.
        for (int i = 0; i < _list.Count; i++)
        {
            if (!_list[i].IsAllDie)
                life++;
        }
        return life;
    }




  




    

   

    public void onClickHelp()
    {
        DataPort.tip.ViewExplain(17);
    }

    public void onClickClose()
    {
        MainController.CloseUI("GuildFightList");
    }

    void OnDestroy()
    {
        // Clears the static handle and undoes both the event subscription and the repeating timer
        // from Start.
        instance = null;
        DataPort.guildFight.onValueChangedRadio -= updataReadyUI;
        CancelInvoke();
    }


}
