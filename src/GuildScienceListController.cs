/*
 * Lists every guild research. On Start it sends Guild.open, and the reply rebuilds dataList from
 * the base_guild_science table with each row at level 0, then overlays the levels and progress
 * from the player's guild. Each cell is bound to its row, and its contribute click goes to
 * OnClickBtnContribute. That method checks the next-level limits and coin cost locally and sends
 * Guild.donation; on the reply it plays the feedback effect, calls onUpgradeData and rebuilds the
 * list from the updated guild data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using Common;

public class GuildScienceListController : DataListController<GuildScienceCellVo>
{
    [SerializeField]
    private GameObject[] preEffSkill;
    
    public Action onUpgradeData;

    List<Base_guild_science> listBaseGuildScience;

    [SerializeField] private AudioClip[] ac; 
    
    protected override void Awake()
    {
        SetTableView();
    }

    void Start()
    {
        JsonData jd = new JsonData();
        jd["idstr"] = string.Empty;
        SocketController.api("Guild.open", jd, OnDataInit, true);
    }

    void Update()
    {

    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();

    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
    }

    void OnDataInit(JsonData jd)
    {
        // The order matters: SetUserData edits the rows that BaseInitData has just created.
        BaseInitData();
        SetUserData();
        ReloadToTop();
    }
    
    public List<Base_guild_science> ListBaseGuildScience
    {
        get
        {
            // The table is read once and cached until OnDestroy clears it.
            if(listBaseGuildScience == null)
            {
                listBaseGuildScience = Singleton.Instance.DBH.SelectDB<Base_guild_science>("base_guild_science");
            }
            return listBaseGuildScience;
        }
    }

    public void BaseInitData()
    {
        if (dataList == null) dataList = new List<GuildScienceCellVo>();
        // Rows are rebuilt from scratch, so levels from a previous fill never remain.
        dataList.Clear();
        for (int i = 0; i < ListBaseGuildScience.Count; i++)
        {
            Base_guild_science bgs = ListBaseGuildScience[i];
            GuildScienceCellVo vo = new GuildScienceCellVo();
            vo.sid = bgs.id;
            vo.lv = 0;
            vo.progress = 0;
            dataList.Add(vo);
        }
    }

    //拿到玩家科技值
    void SetUserData()
    {
        User_guild  ug = DataPort.guild.userGuild;
        if (ug != null)
        {
            for (int i = 0; i < ug.ListGuildScience.Count; i++)
            {
                User_guild_science ugs = ug.ListGuildScience[i];
                if (ugs != null)
                {
                    // Rows are matched by research id; researches the guild has no record for keep
                    // level 0 and progress 0.
                    GuildScienceCellVo vo = dataList.Find(d => d.sid == ugs.BaseGuildScience.id);
                    vo.progress = ugs.exp;
                    vo.lv = ugs.lv;
                }
            }
        }
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        GuildScienceCell controller = cell.GetComponent<GuildScienceCell>();
        controller.Data = dataList[i];
        // Reassigned each time a cell is bound to a row.
        controller.OnClickAddContribute = OnClickBtnContribute;
    }

    void OnClickBtnContribute(int sid, Vector3 v)
    {
        // The click position is kept so that the effect spawned when the reply arrives appears
        // where the cell's icon was.
        Vector3 pos = new Vector3();
        pos.x = v.x;
        pos.y = v.y;
        pos.z = v.z; 
        Base_guild_science bgsCur = ListBaseGuildScience.Find(d => d.id == sid);
        User_guild ug = DataPort.guild.userGuild;
        // A research the guild has no entry for yet counts as level 0.
        User_guild_science src = ug.GetUserGuildScience(sid);
        int lvOld = src != null ? src.lv : 0;
        int lvNew = 0;
        if (bgsCur != null)
        {
            string[] lmtExp = bgsCur.ListExp;
            string[] lmtGuildLevel = bgsCur.ListGuildLv;
            int nextLevel = lvOld + 1;
            // Matches the cell's full state; for example, lvOld 2 with 3 exp entries gives
            // nextLevel 3, which is out of range, so the max-level tip shows.
            if (nextLevel >= lmtExp.Length)
            {
                DataPort.tip.ViewSys(Language.Get(23168), false);
                return;
            }
            int guildLv = DataPort.guild.userGuild.lv;
            // For example, a required level of 5 against a guild at level 4 shows the tip and
            // sends nothing.
            if (int.Parse(lmtGuildLevel[nextLevel]) > guildLv)
            {
                DataPort.tip.ViewSys(Language.Get(23169), false);
                return;
            }
            var costArr = StringExtensions.ToArray(bgsCur.cost, ':',true,true);
            int cost = int.Parse(costArr[1]);

            // For example, a cost field of 500 with 300 coins stops here.
            if (DataPort.user.GetUser().consCoin < cost)
            {
                DataPort.tip.ViewSys(Language.Get(23170),false);
                return;
            }
            JsonData jd = new JsonData();
            jd["id"] = bgsCur.id;
            jd["gid"] = ug.id;
            SocketController.api("Guild.donation", jd, d =>
            {
                SoundManager.I.PlayKeySound2D(ac[0]);
                lvNew = DataPort.guild.userGuild.GetUserGuildScience(sid).lv;
                GameObject go;
                // The level is re-read from the guild data after the reply; a change since lvOld
                // spawns the first effect prefab, and no change spawns the second.
                if (lvNew != lvOld)
                {
                    go = ObjectPoolManager.Spawn(preEffSkill[0]) as GameObject;
                }
                else
                {
                    go = ObjectPoolManager.Spawn(preEffSkill[1]) as GameObject;
                }

                Func.SetGameObjectLayer(go, 12);
                Transform goTf = go.transform;
                // The world position is set after parenting, so the effect sits at the saved icon
                // position under this list.
                goTf.parent = transform;
                goTf.position = pos;
                go.AddComponent<ObjectDestroyInPool>().delayTime = 3f;
                if (onUpgradeData != null)
                {
                    onUpgradeData();
                }
                // Rebuilds every row from the refreshed guild data and redraws the list.
                BaseInitData();
                SetUserData();
                Reload();
                DataPort.redMessage.UpdateMessageByName("guild/science");
                DataPort.redMessage.UpdateMessageByName("guild");
            }, true);
        }
    }

    private void OnDestroy()
    {
        if (listBaseGuildScience != null) listBaseGuildScience.Clear();
        listBaseGuildScience = null;
        onUpgradeData = null;
    }

    public void OnClickBtnOpenLog()
    {
        UIViewSwitcher.LoadToState(transform.parent, "GuildScienceLogList", ViewState.Show);
    }
}
