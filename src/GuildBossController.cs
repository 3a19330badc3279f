/*
 * Drives the guild boss screen: on each entry it asks the server for the boss config, then fills
 * in the challenge count, the inspire panel with up to three inspiring members' models, and the
 * damage ranking list. Two tabs switch the ranking between members and guilds, and each switch
 * refetches rank1, rank2 and guildHurt into the static rankData, which the prize ranking view also
 * reads. Opening the prize or ready-fight views hides the hero models, and a listener on the child
 * view shows them again. Buying an inspire posts to the server, and the reply goes through the
 * same inspire rendering as the config reply.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;
using System.Linq;

public class GuildBossController : MonoBehaviour
{
    [SerializeField]
    private Text txtFightNum;//挑战人数

    #region 排行榜界面
    [SerializeField]
    private Text txtMyRank;//我的排名
    [SerializeField]
    private Text txtMyScore;//我的伤害
    /// <summary>
    /// Static so GuildBossPrizeRank can read the member and guild ranks directly. It is overwritten
    /// by every config or GetRank reply and outlives any one instance of this screen.
    /// </summary>
    public static RankData rankData = new RankData();
    [SerializeField]
    private Text txtTitleName;
    [SerializeField]
    private GuildBossHurtRank guildBossHurtRank;
    #endregion

    [SerializeField]
    private Text txtGuildScience;//公会鼓舞
    [SerializeField]
    private Text txtInspire;//鼓舞加成

    #region 英雄列表
    [SerializeField]
    private GameObject objHero;
    [SerializeField]
    private Text[] txtName;
    [SerializeField]
    private GameObject[] objRole;
    [SerializeField]
    private HeroModel[] heroModel;
    private List<InspireData> listInspireData;//鼓舞列表
    #endregion

    #region 鼓舞界面
    [SerializeField]
    private Text txtTipInspire;
    [SerializeField]
    private Text txtTipInspireNext;
    [SerializeField]
    private Text txtTipInspireNum;
    [SerializeField]
    private Text txtTipInspireSpar;
    [SerializeField]
    private GameObject objTipe;
    [SerializeField]
    private Button btnInspire;
    #endregion
    /// <summary>
    /// Index of the ranking tab currently shown. -1 means none, so the first OnClickSelectTab call
    /// always goes through. callBack sets it to 0 without a request because the config reply
    /// already carries the ranks.
    /// </summary>
    int selectTab = -1;

    void Awake()
    {
        // Blanks the labels so that nothing is shown until the config reply arrives in callBack.
        txtGuildScience.text = txtTitleName.text = txtMyScore.text = txtMyRank.text = txtFightNum.text = string.Empty;
    }

    /// <summary>
    /// 界面切换回来，都会来调用这个
    /// </summary>
    public void BeforeShowEnter()
    {
        JsonData obj = new JsonData();
        // The reply is handled in callBack, and nothing is rendered from server data before it
        // comes back.
        SocketController.api("GuildBoss.config", obj, callBack);
    }
    void callBack(JsonData obj)
    {
        UpdateInspire(obj);
        selectTab = 0;
        txtFightNum.text = Language.Get(23048)+DataPort.guild.userGuildBoss.num.ToString();
        // guildHurt is not read from this reply, so it keeps whatever the last GetRank reply
        // stored.
        rankData.memberRank = obj["rank1"].ToString() ;
        rankData.guildRank = obj["rank2"].ToString();
        // Passes the "config" part of the reply to the guild data; GuildBossReadyFight later reads
        // the prize award, cost and fid from DataPort.guild.guildBossPrizeData.
        DataPort.guild.LoadGuildBossPrize(obj["config"]);

        // Shows the number of COURAGE guild science entries followed by a percent sign, so two
        // entries show "2%".
        txtGuildScience.text = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.COURAGE).Count() + "%";

        MemberRank();
    }

    public void OnClickSelectTab(int _selectTab)
    {
        // Pressing the tab that is already active does nothing and sends no request.
        if (selectTab == _selectTab)
            return;

        selectTab = _selectTab;
        JsonData jsonData = new JsonData();
        // The tab index is sent as the request type. Tabs 0 and 1 make the same call and differ
        // only in which view renders the reply; any other index updates selectTab but sends
        // nothing.
        jsonData["type"] = selectTab;
        switch (selectTab)
        {
            case 0:
                SocketController.api("GuildBoss.GetRank", jsonData, delegate(JsonData d)
                {
                    rankData.memberRank = d["rank1"].ToString();
                    rankData.guildRank = d["rank2"].ToString();
                    rankData.guildHurt = d["guildHurt"].ToString();
                    MemberRank();
                });
                break;
            case 1:
                SocketController.api("GuildBoss.GetRank", jsonData, delegate(JsonData d)
                {
                    rankData.memberRank = d["rank1"].ToString();
                    rankData.guildRank = d["rank2"].ToString();
                    rankData.guildHurt = d["guildHurt"].ToString();
                    GuildRank();
                });
                break;
        }
    }

    private void MemberRank()
    {
        txtTitleName.text = Language.Get(23049);
        // The member view shows the player's own damage from userGuildBoss.count, while the guild
        // view shows guildHurt from the last GetRank reply.
        txtMyRank.text = Language.Get(23051) + "\n" + rankData.memberRank;
        txtMyScore.text = Language.Get(23052) + "\n" + DataPort.guild.userGuildBoss.count;
        // Both views fill the hurt ranking with the same member list from DataPort and rebuild its
        // cells.
        guildBossHurtRank.dataList = DataPort.guild.GetUserGuildBossList();
        guildBossHurtRank.Reload();
    }

    private void GuildRank()
    {
        txtTitleName.text = Language.Get(23050);
        txtMyRank.text = Language.Get(23053) + "\n" + rankData.guildRank;
        txtMyScore.text = Language.Get(23042) + "\n" + rankData.guildHurt;
        guildBossHurtRank.dataList = DataPort.guild.GetUserGuildBossList();
        guildBossHurtRank.Reload();
    }

    void UpdateInspire(JsonData obj)
    {
        // Without an "inspire" key the slots and listInspireData keep their previous state, and
        // only the buff texts below are recomputed from the existing count.
        if (((IDictionary)obj).Contains("inspire"))
        {
            listInspireData = new List<InspireData>();
            for (int i = 0, l = obj["inspire"].Count; i < l; i++)
            {
                InspireData iData = new InspireData();
                // The pet, dress list and name of each entry are optional, and a missing one stays
                // null in InspireData.
                if (((IDictionary)obj["inspire"][i]).Contains("user_pet"))
                {
                    iData.userPet = new User_pet(obj["inspire"][i]["user_pet"]);
                }
                if (((IDictionary)obj["inspire"][i]).Contains("user_dress"))
                {
                    iData.listUserDress = new List<User_dress>();
                    for (int j = 0, m = obj["inspire"][i]["user_dress"].Count; j < m; j++)
                    {
                        User_dress dress = new User_dress(obj["inspire"][i]["user_dress"][j]);
                        iData.listUserDress.Add(dress);
                    }
                }
                if (((IDictionary)obj["inspire"][i]).Contains("name"))
                {
                    iData.name = obj["inspire"][i]["name"].ToString();
                }
                listInspireData.Add(iData);
            }
            // Always fills three slots. A slot with an entry gets the pet with its dresses
            // attached, plus the name, and hides the objRole placeholder. An empty slot clears the
            // model, destroys any spawned person object and shows the placeholder. With two
            // entries, slots 0 and 1 show models and slot 2 shows the placeholder.
            for (int i = 0, j = listInspireData.Count; i < 3; i++)
            {
                if (j > i)
                {
                    listInspireData[i].userPet.UserDresses = listInspireData[i].listUserDress;
                    heroModel[i].Data = listInspireData[i].userPet;
                    txtName[i].text = listInspireData[i].name;
                    objRole[i].SetActive(false);
                }
                else
                {
                    heroModel[i].Data = null;
                    if (heroModel[i].person != null)
                    {
                        Destroy(heroModel[i].person.gameObject);
                    }
                    txtName[i].text = string.Empty;
                    objRole[i].SetActive(true);
                }
            }
        }

        // The inspire count picks base_embrave rows by id: the current row is id=num and the next
        // row is id=num+1. The buff text is a fraction turned into a percent, so a buff of "0.1"
        // shows "10%". A missing current row shows "0", and a missing next row switches the
        // next-level line to the 23055 text.
        int num = listInspireData == null ? 0 : listInspireData.Count;
        Base_embrave nowEmbrave = Singleton.Instance.DBH.SelectFirstDB<Base_embrave>("base_embrave", "id=" + num, string.Empty);
        Base_embrave nextEmbrave = Singleton.Instance.DBH.SelectFirstDB<Base_embrave>("base_embrave", "id=" + (num + 1), string.Empty);
        string nowNum = nowEmbrave == null ? "0" : (float.Parse(nowEmbrave.buff) * 100).ToString();
        string nextNum = nextEmbrave == null ? string.Empty : (float.Parse(nextEmbrave.buff) * 100).ToString();
        txtInspire.text = nowNum + "%";
        txtTipInspire.text = Language.Get(23054) + nowNum + "%";
        txtTipInspireNext.text = nextNum == string.Empty ? Language.Get(23055) : Language.Get(23056) + nextNum + "%";
        txtTipInspireNum.text = Language.Get(23057) + num + "/3";
        // Shows the spar cost of the next level, or of the current level when there is no next
        // row.
        txtTipInspireSpar.text = nextEmbrave == null ? nowEmbrave.cost.ToString() : nextEmbrave.cost.ToString();
        // Three inspires is the cap, matching the "/3" counter. At the cap the button is greyed
        // and disabled and the inspire tip is closed.
        if (num >= 3)
        {
            Func.SetGrey(btnInspire.gameObject, true);
            btnInspire.interactable = false;
            OnClickCloseInspire();
        }
        else {
            Func.SetGrey(btnInspire.gameObject, false);
            btnInspire.interactable = true;
        }
    }
    /// <summary>
    /// UI关闭
    /// </summary>
    public void OnClickCloseUI()
    {
        MainController.CloseUI("GuildBoss", false);
    }
    public void OnClickExplain()
    {
        DataPort.tip.ViewExplain(8);
    }

    /// <summary>
    /// 列表奖项
    /// </summary>
    public void OnClickPrize()
    {
        OnRoleShowHide(false);
        // rankData goes to the prize view as its pipeline data. The enter callback of that view's
        // stateTransform[1] shows again the hero models hidden just before.
        MainController.OpenUI("GuildBossPrizeRank", MainController.ContainerMiddle, rankData, true,false, delegate(GameObject o)
        {
            UIView view = o.GetComponent<UIView>();
            view.stateTransform[1].callAfterEnterState.AddListener(OnRoleShow);
        });
    }

    void OnRoleShow()
    {
        OnRoleShowHide();
    }

    void OnRoleShowHide(bool type = true)
    {
        objHero.gameObject.SetActive(type);
    }

    /// <summary>
    /// 挑战
    /// </summary>
    public void OnClickFight()
    {
        // When CheckRefreshTime returns true for "GuildBoss", only a system message is shown and
        // the fight view does not open.
        if (DataPort.func.CheckRefreshTime("GuildBoss"))
        {
            DataPort.tip.ViewSys(Language.Get(23058));
        }
        else
        {
            OnRoleShowHide(false);
            MainController.OpenUI("GuildBossReadyFight", MainController.ContainerMiddle, null, true, false, delegate(GameObject o)
            {
                UIView view = o.GetComponent<UIView>();
                view.stateTransform[1].callAfterEnterState.AddListener(OnRoleShow);
            });
        }
    }

    /// <summary>
    /// 开启鼓舞
    /// </summary>
    public void OnClickOpenInspire()
    {
        objTipe.SetActive(true);
    }

    /// <summary>
    /// 关闭鼓舞
    /// </summary>
    public void OnClickCloseInspire()
    {
        objTipe.SetActive(false);
    }

    /// <summary>
    /// 鼓舞
    /// </summary>
    public void OnClickInspire()
    {
        // A player whose uid already appears in the guild's embrave data gets a message instead of
        // a second request.
        if (DataPort.guild.userGuild.embrave.Contains(DataPort.user.data.uid.ToString()))
        {
            DataPort.tip.ViewSys(Language.Get(23059));
        }
        else
        {
            JsonData obj = new JsonData();
            SocketController.api("Embrave.embrave", obj, EmbraveCallBack);
        }
    }
    /// <summary>
    /// The embrave reply is parsed like the config reply, so the slots only refresh when it carries
    /// the same "inspire" array.
    /// </summary>
    void EmbraveCallBack(JsonData obj)
    {
        DataPort.tip.ViewSys(Language.Get(23060));
        UpdateInspire(obj);
    }

    void OnDestroy()
    {

    }
}
/// <summary>
/// One inspiring member as parsed in UpdateInspire. Any field stays null when its key is absent.
/// </summary>
public class InspireData
{
    public string name;
    public User_pet userPet;
    public List<User_dress> listUserDress;
}
/// <summary>
/// Ranks and guild damage kept as the raw text the server sent.
/// </summary>
public class RankData
{
    public string memberRank, guildRank,guildHurt;
}
public class GuildBossPrizeData
{
    public GuildBossPrizeData() { }

    public GuildBossPrizeData(JsonData data)
    {
        SetData(data);
        
    }
    public int id{ get; set;}
    public int fid{ get; set;}
    public int count{ get; set;}
    public string award{ get; set;}
    public int cost{ get; set;}
    public string info{ get; set;}


    /// <summary>
    /// Reads only keys that are present, and absent ones keep their current value, which is 0 or
    /// null on a new object. Numeric fields are parsed from their text.
    /// </summary>
    public void SetData(JsonData data)
    {
        IDictionary dic = data;
        if (dic.Contains("id"))
        {
            id = int.Parse(data["id"].ToString());
        }
        if (dic.Contains("fid"))
        {
            fid = int.Parse(data["fid"].ToString());
        }
        if (dic.Contains("count"))
        {
            count = int.Parse(data["count"].ToString());
        }
        if (dic.Contains("award"))
        {
            award = (string)data["award"];
        }
        if (dic.Contains("cost"))
        {
            cost = int.Parse(data["cost"].ToString());
        }
        if (dic.Contains("info"))
        {
            info = data["info"].ToString();
        }

    }
}
