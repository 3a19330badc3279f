/*
 * Lets the player pick one of their teams against a chosen enemy team. The enemy team arrives as
 * the UI payload, as opened by GuildFightMenberCell.onClick, and each slot cell gets its own team
 * together with that enemy. On each onValueChangedRadio event the enemy team is fetched again by
 * id so the view follows fresh data. GuildFightList closes this window through the static handle.
 */
using UnityEngine;
using GuildFightUI;
using System.Collections.Generic;

public class GuildFightToFight : MonoBehaviour {

    User_guild_fight_team data;

    [SerializeField]
    GuildFightToFightCell cellEnemy;
    [SerializeField]
    GuildFightToFightCell[] cells;


    public static GuildFightToFight instances;
	void Start () {
        instances = this;
        DataPort.guildFight.onValueChangedRadio += onChang;
	}

    void onChang()
    {
        if (data == null)
            return;
        // If the team is no longer found, the old data is kept and nothing is redrawn.
        User_guild_fight_team _data= DataPort.guildFight.GetTeamBuyID(false, data.id);
        if (_data != null)
        {
            data = _data;
            updataUI();
        }
    }
    public void onBeforEnter()
    {
        object obj = UIViewPipeline.Get("GuildFightToFight", false);
        if (obj == null)
            return;
        // A payload of another type keeps the previous data, but the cells are still redrawn.
        if (obj.GetType() == typeof(User_guild_fight_team))
        {
            data = obj as User_guild_fight_team;
        }
        updataUI();
    }



    void updataUI()
    {
        if (data != null)
        {
            cellEnemy.setData(data, data.teamid, null);
        }
        // Slots match teams by teamid as in GuildFightMyTeam, but the list comes from GetMyTeams
        // and each filled slot also receives the enemy team.
        List<User_guild_fight_team> _list = DataPort.guildFight.GetMyTeams();
        if (_list != null && _list.Count > 0)
        {
            _list.Sort(this.sortList);
        }
        bool isFind = false;
        for (int i = 0; i < cells.Length; i++)
        {
            isFind = false;
            for (int j = 0; j < _list.Count; j++)
            {
                if (i + 1 == _list[j].teamid)
                {

                    cells[i].setData(_list[j], i + 1,data);
                    isFind = true;
                }
            }
            // Empty slots get no enemy either.
            if (!isFind)
                cells[i].setData(null, i + 1,null);
        }
    }
    int sortList(User_guild_fight_team a, User_guild_fight_team b)
    {
        if (a.teamid < b.teamid)
            return -1;
        else if (a.teamid > b.teamid)
            return 1;
        return 0;
    }

    public void OnClickClose()
    {
        MainController.CloseUI("GuildFightToFight");
    }
    public void OnDestroy()
    {
        DataPort.guildFight.onValueChangedRadio -= onChang;
        instances = null;
    }
}
