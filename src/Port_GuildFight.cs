/*
 * Keeps the two sides of a guild fight, each as a team list and a member list, filled from server
 * payloads and broadcasts. LoadUserData first reads the status type, which decides how the lists
 * are filled. When the status is not 3, the team list is merged by id and the member list is
 * cleared. When the status is 3, the member list is filled from the current lists and the team
 * list from the Old lists. After each load, teams flagged IsEmptyFormat are removed. GoToFight
 * turns one of the player's teams and an enemy team into a FightStartGuild and loads the battle
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Port_GuildFight
{
    private List<User_guild_fight_team> UserMyFightTeam = new List<User_guild_fight_team>();

    private List<User_guild_fight_team> UserEnemyFightTeam = new List<User_guild_fight_team>();

    private List<User_guild_member> UserMyMenber = new List<User_guild_member>();

    private List<User_guild_member> UserEnemyMenber = new List<User_guild_member>();

    public System.Action<User_guild_member> onValueChangedMember;

    public System.Action onValueChangedRadio;

    private List<Base_guild_active> _listActive;

    private Base_guild_fight baseF;

    /// <summary>
    /// The status starts at 1; status 3 changes how LoadUserData fills the lists and makes
    /// LoadRadioData ignore broadcasts.
    /// </summary>
    public int statusType = 1;
    public int openLv = 2;

    public List<Base_guild_active> listActive
    {
        get
        {
            if (null == _listActive)
            {
                _listActive = Singleton.Instance.DBH.SelectDB<Base_guild_active>("base_guild_active", "1", string.Empty);
            }
            return _listActive;
        }
    }

    public Base_guild_active GetActiveByType(string _type)
    {
        return listActive.Find((Base_guild_active p) => { return _type == p.type; });
    }

    ~Port_GuildFight()
    { 
        onValueChangedMember = null;
    }

    public void ClearData()
    {
        UserMyFightTeam.Clear();
        UserEnemyFightTeam.Clear();
        UserMyMenber.Clear();
        UserEnemyMenber.Clear();
    }

    public void LoadRadioData(JsonData jd)
    {
        if (GuildFightList.instance == null)
        {
            return;
        }
        // This check uses the status from the previous load, because LoadUserData has not yet read
        // this payload.
        if (statusType == 3)
        {
            return;
        }
        System.Random rd = new System.Random();
        // The random number is used only to tell log lines apart.
        int ss = rd.Next(0, 1000);
        Debug.Log("公会战布阵或战斗广播事件" + ss);
        LoadUserData(jd);
        if (onValueChangedRadio != null)
        {
            onValueChangedRadio();
        }
    }
    //加载公会战所需数据
    public void LoadUserData(JsonData jd)
    {
        IDictionary dic = jd as IDictionary;

        if (dic.Contains("type"))
        {
            // The type is read first so that both branches below act on the new status.
            statusType = int.Parse(dic["type"].ToString());
        }
        if (dic.Contains("myteamlist"))
        {
            if (statusType != 3)//战斗结束不刷新队伍
            {
                // Outside status 3, team lists are merged and never cleared, so a team missing
                // from this payload stays in the list.
                this.UserMyMenber.Clear();
                setUserData(jd["myteamlist"], UserMyFightTeam);
                for (int i = 0; i < UserMyFightTeam.Count; i++)
                {
                    if (UserMyFightTeam[i].IsEmptyFormat)
                    {
                        UserMyFightTeam.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the index on the element that just
                        // moved into this slot.
                        i--;
                    }
                }
            }
            else
            {
                // In status 3 the team list is rebuilt only from myteamlistOld, while myteamlist
                // fills the member list.
                this.UserMyFightTeam.Clear();
                setUserMenberData(jd["myteamlist"], UserMyMenber);
                setUserData(jd["myteamlistOld"], UserMyFightTeam);
                for (int i = 0; i < UserMyFightTeam.Count; i++)
                {
                    if (UserMyFightTeam[i].IsEmptyFormat)
                    {
                        UserMyFightTeam.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        if (dic.Contains("enemyteamlist"))
        {
            if (statusType != 3)//战斗结束不刷新队伍
            {
                this.UserEnemyMenber.Clear();
                setUserData(jd["enemyteamlist"], UserEnemyFightTeam);
                for (int i = 0; i < UserEnemyFightTeam.Count; i++)
                {
                    if (UserEnemyFightTeam[i].IsEmptyFormat)
                    {
                        UserEnemyFightTeam.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                this.UserEnemyFightTeam.Clear();
                setUserMenberData(jd["enemyteamlist"], UserEnemyMenber);
                setUserData(jd["enemyteamlistOld"], UserEnemyFightTeam);
                for (int i = 0; i < UserEnemyFightTeam.Count; i++)
                {
                    if (UserEnemyFightTeam[i].IsEmptyFormat)
                    {
                        UserEnemyFightTeam.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    //加载数据
    private void setUserData(JsonData jsonData, List<User_guild_fight_team> list)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserTeam(jsonData[i], list);
            }
        }
        else
        {
            AddUserTeam(jsonData, list);
        }
    }

    void AddUserTeam(JsonData jsonData, List<User_guild_fight_team> list)
    {
        int _id = (int)jsonData["id"];
        bool haveIndex = false;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == _id)
            {
                haveIndex = true;
                // Every entry with a matching id is overwritten, and a new team is added only when
                // none matches.
                list[i].SetData(jsonData);
            }
        }
        if (!haveIndex)
        {
            list.Add(new User_guild_fight_team(jsonData));
        }
    }

    private void setUserMenberData(JsonData jsonData, List<User_guild_member> list)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserMenber(jsonData[i], list);
            }
        }
        else
        {
            AddUserMenber(jsonData, list);
        }
    }

    void AddUserMenber(JsonData jsonData, List<User_guild_member> list)
    {
        int uid = (int)jsonData["uid"];
        bool haveIndex = false;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].uid == uid)
            {
                haveIndex = true;
                // Members are matched by uid, in the same way teams are matched by id.
                list[i].SetData(jsonData);
            }
        }
        if (!haveIndex)
        {
            list.Add(new User_guild_member(jsonData));
        }
    }

    public User_guild_fight_team GetTeamBuyID(bool isMy, int id)
    {
        // Returns the first team with this id on the chosen side, or null.
        if (isMy)
        {
            for (int i = 0; i < ListMyTeam.Count; i++)
            {
                if (ListMyTeam[i].id == id)
                {
                    return ListMyTeam[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < ListEnemyTeam.Count; i++)
            {
                if (ListEnemyTeam[i].id == id)
                {
                    return ListEnemyTeam[i];
                }
            }
        }
        return null;
    }

    public List<User_guild_fight_team> AgainFight()
    {
        List<User_guild_fight_team> myTeams = GetMyTeams();
        // Enemy teams are scanned in list order, so the first enemy team that is fighting and
        // whose activeid is one of the player's team ids decides the pair. The pair is returned as
        // mine followed by enemy, or null.
        for (int i = 0; i < ListEnemyTeam.Count; i++)
        {
            for (int m = 0; m < myTeams.Count;m++)
            {
                if (ListEnemyTeam[i].isfight && ListEnemyTeam[i].activeid == myTeams[m].id)
                {
                    return new List<User_guild_fight_team>() { myTeams[m], ListEnemyTeam[i] };
                }
            }
        }
        return null;
    }

    public List<User_guild_fight_team> GetMyTeams()
    {
        // The teams are read through DataPort.guildFight and filtered to those owned by the
        // current user's uid.
        List<User_guild_fight_team> datas = DataPort.guildFight.ListMyTeam.FindAll((User_guild_fight_team p) => { return p.uid == DataPort.user.data.uid; });
        return datas;
    }

    //判断我的队伍是否还未布阵
    public bool myTeamHasEmpty()
    {
        // A player with no guild never counts as having an unset team.
        if (DataPort.user.data.gid == 0)
        {
            return false;
        }

        if (baseF == null)
        {
            // The fight config row is fetched on the first call and then cached.
            baseF = Singleton.Instance.DBH.SelectFirstDB<Base_guild_fight>("base_guild_fight", "id=1", string.Empty);
        }
        int maxTeamCount = 0;
        if (baseF != null)
        {
            // The allowed team count is the highest tier whose level threshold the player has
            // reached. With thresholds 10, 20 and 30 and a player at level 25, the count is 2.
            if (baseF.lv(3) <= DataPort.user.data.lv)
            {
                maxTeamCount = 3;
            }
            else if (baseF.lv(2) <= DataPort.user.data.lv)
            {
                maxTeamCount = 2;
            }
            else if (baseF.lv(1) <= DataPort.user.data.lv)
            {
                maxTeamCount = 1;
            }
        }

        List<User_guild_fight_team> datas = GetMyTeams();
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // One team with an empty formation is enough to report an unset team.
                if (datas[i].IsEmptyFormat)
                {
                    return true;
                }
            }
            // Owning fewer teams than the allowed count also counts as unset; with one team and an
            // allowed count of 2, this returns true.
            if (datas.Count < maxTeamCount)
            {
                return true;
            }
        }
        else if (maxTeamCount > 0)
        {
            return true;
        }
        return false;
    }

    public void GoToFight(User_guild_fight_team myData, User_guild_fight_team enemyData, FightPlayerVO fightPlayerVo)
    {
        List<User_pet> myPets = new List<User_pet>();

        // formation and blood are parallel comma lists by position, so blood needs at least as
        // many entries as formation.
        string[] pets = StringExtensions.ToArray(myData.formation,',',true,true);
        string[] hps = StringExtensions.ToArray(myData.blood,',',true,true);

        for (int i = 0; i < pets.Length; i++)
        {
            // A slot gives a pet only when both its pet id and its HP are not "0", so dead pets
            // and empty slots are left out.
            if (!pets[i].Equals("0") && !hps[i].Equals("0"))
            {
                myPets.Add(DataPort.pet.GetUserPetPID(int.Parse(pets[i])));
            }
        }
        if (myPets.Count == 0)
        {
            // With no living pet, the method returns without any message.
            return;
        }

        if (fightPlayerVo == null)
        {
            DataPort.tip.ViewSys(Language.Get(31049));
            return;
        }

        List<User_ride> myRide = DataPort.ride.GetUserRides(false);
        // The ride used is the one equipped for this team's teamid; with none, rid is 0.
        User_ride equipUser = myRide.Find((User_ride p) => { return p.equipGuild == myData.teamid; });

        FightStartGuild fight = new FightStartGuild();
        fight.enemyid = enemyData.id;
        fight.eName = enemyData.name;
        fight.right = fightPlayerVo.listUserPets;
        fight.enemyFight = enemyData.fight;
        fight.id = myData.id;
        fight.mName = DataPort.user.GetUser().name;
        fight.myFight = myData.fight;
        fight.left = myPets;
        fight.pauseTitle = "a";
        fight.rid = equipUser == null ? 0 : equipUser.rid;
        fight.scene = "Scene_Fight_pk";

        foreach (User_pet item in fight.enemy)
        {
            float _hp = getHP(StringExtensions.ToArray(enemyData.formation,',',true,true), StringExtensions.ToArray(enemyData.blood,',',true,true), item.pid);
            // HP is stored as a percentage, so a value of 75 gives a starting fraction of 0.75.
            item.hpPStart = _hp / 100f;
        }

        foreach (User_pet item in fight.pets)
        {
            float _hp = getHP(pets, hps, item.pid);
            item.hpPStart = _hp / 100f;
        }

        GameInfo.LoadBattleScene(fight);
    }

    int getHP(string[] _pet, string[] _hps, int pid)
    {
        for (int i = 0; i < _pet.Length; i++)
        {
            if (int.Parse(_pet[i]) == pid)
            {
                // The first position whose pet id matches gives the HP, and a pet not in the
                // formation gets 0.
                return int.Parse(_hps[i]);
            }
        }
        return 0;
    }

    public List<User_guild_fight_team> ListMyTeam
    {
        get
        {
            // These properties return the backing lists themselves, so any change a caller makes
            // alters this object's state.
            return UserMyFightTeam;
        }
    }

    public List<User_guild_fight_team> ListEnemyTeam
    {
        get
        {
            return UserEnemyFightTeam;
        }
    }

    public List<User_guild_member> ListMyMenber
    {
        get 
        {
            return UserMyMenber;
        }
    }

    public List<User_guild_member> ListEnemyMenber
    {
        get 
        {
            return UserEnemyMenber;
        }
    }
}
