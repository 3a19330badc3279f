/*
 * Fills a fixed row of team cells with the current user's own teams, taken from
 * DataPort.guildFight.ListMyTeam. It redraws on Start, on every onValueChangedRadio event, and
 * when GuildFightList calls updataUI through the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildFightMyTeam : MonoBehaviour {
    public static GuildFightMyTeam instance;
    [SerializeField]
    GuildFightUI.GuildFightTeamCell[] cells;
    string[] hps;

	void Start () {
        instance = this;
        updataUI();
        DataPort.guildFight.onValueChangedRadio += updataUI;
	}

    public void updataUI()
    {
        // FindAll returns an empty list rather than null when the user has no teams, and every
        // cell then gets null.
        List<User_guild_fight_team> _list = DataPort.guildFight.ListMyTeam.FindAll((User_guild_fight_team p) => { return p.uid == DataPort.user.data.uid; });
        if (_list != null && _list.Count > 0)
        {
            _list.Sort(this.sortList);
        }
        bool isFind = false;
        // Cell i shows the team whose teamid is i + 1, and a slot without one is cleared. If two
        // teams share a teamid, the last one found is drawn.
        for (int i = 0; i < cells.Length; i++)
        {
            isFind = false;
            for (int j = 0; j < _list.Count; j++)
            {
                if (i + 1 == _list[j].teamid)
                {
                     cells[i].setData(_list[j],i+1);
                     isFind = true;
                }
            }
            if (!isFind)
                cells[i].setData(null,i+1);
        }
    }
    /// <summary>
    /// Orders by ascending teamid.
    /// </summary>
    int sortList(User_guild_fight_team a, User_guild_fight_team b)
    {
        if (a.teamid < b.teamid)
            return -1;
        else if (a.teamid > b.teamid)
            return 1;
        return 0;
    }


    public void onClickClose()
    {
        MainController.CloseUI("GuildFightMyTeam");
    }
    void OnDestroy()
    {
        instance = null;
        DataPort.guildFight.onValueChangedRadio -= updataUI;
    }
}
