/*
 * Runs the ladder (ranked challenge) screen: the player's rank, remaining challenge count, fight
 * power, placed heroes and ride, and up to four opponent cells. Each time the view is shown it
 * asks the server for ladder data with Ladder.InitLadder. The callback then rebuilds every part of
 * the screen from the shared DataPort.ladder, DataPort.pet and DataPort.ride state. Clicking an
 * opponent either sweeps it (Ladder.fightEnd sent as a win) or checks the formation, sends
 * Ladder.ReadyFight and builds a FightVo_Ladder for the battle. Other handlers buy extra
 * challenges, refresh opponents behind a three-second lockout, edit the formation and open the
 * shop, rules, ranking and record views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using FluorineFx;


public class LadderController : UIViewController
{	
	[SerializeField] Text myRanking;//我的排名
	[SerializeField] Button buttonShop;//兑换商店
	[SerializeField] Text myMoney;//需求
	[SerializeField] Text myLastChallengeTimes;//挑战次数
	
	[SerializeField] Transform challengeGroup;//挑战配置面板
	[SerializeField] LadderPlayerChallenge challengePlayer;//挑战模板
	
	[SerializeField] List<Transform> buttonGroup;//挑战，扫荡按钮
	
	List<HeroModel> listHeroModel;
	[SerializeField] LadderFightSweepResultController fightSweepResultController;
    [SerializeField]
    Text myFightPower;
    [SerializeField]
    GameObject[] standS;
    [SerializeField]
    RideModel standHelp;
    [SerializeField] HeroModel heroModleRes;//玩家英雄模板
    [SerializeField]
    GameObject heroCont;
    [SerializeField]
    Button btnFormation;
    /// <summary>
    /// Candidate offsets into standS for the first hero slot; Awake takes element 1, so a hero at
    /// ladder position 1 stands on standS[0].
    /// </summary>
    int[] herostartIndexArr = new int[2] { 1,0};
    /// <summary>
    /// Opponent cells by slot index. updatePlayersInfo creates it with four null slots and fills
    /// each slot the first time that index is used.
    /// </summary>
    List<LadderPlayerChallenge> listPlayersInfo;
    /// <summary>
    /// Set once loadHero or loadRide has built its models, so repeated loads do nothing;
    /// UpdateFormation clears both flags to force a rebuild.
    /// </summary>
    bool _isSetHero = false;
    bool _isSetRide = false;

    bool _isInit = false;
    /// <summary>
    /// True during the three-second lockout after an opponent refresh; StopWaitRefresh clears it.
    /// </summary>
    bool _isWaiting = false;
    /// <summary>
    /// VIP level last seen; onUpdateVipCount compares against it to decide whether the opponent
    /// cells need redrawing.
    /// </summary>
    int beforeVip = -1;

    /// <summary>
    /// When a handler is attached, startFightGame passes the fight data to it instead of loading
    /// the battle scene.
    /// </summary>
    public System.Action<FightVo_Ladder> startFight;

    #region 出手顺序，加号按钮逻辑
    [UnityEngine.SerializeField]
    GameObject obj_FormationAdd;
    /// <summary>
    /// Extra attack-position icons built by InitCheckPosAdd; the list is cleared and refilled on
    /// every hero load.
    /// </summary>
    List<FormationAddPosOBJ> listFormationAddPosOBJ = new List<FormationAddPosOBJ>();
    int heroStartIndex = 0;
    /// <summary>
    /// Server time of the last accepted opponent-info click; a click with a difference below 1 is
    /// ignored.
    /// </summary>
    int time = -1;
    /// <summary>
    /// Click throttle shared by the challenge and battle-record buttons, so a click on one also
    /// blocks the other for the same window.
    /// </summary>
    int currTime = -1;
    ForamtionData formationData;
    [SerializeField]
    FormationPosAdd formationPosAdd;
    #endregion

    /// <summary>
    /// Opponent uid kept for GoFight, which may run later as the continue callback of the formation
    /// check rather than straight from the click.
    /// </summary>
    string ChanglleUID;


    [SerializeField]
    Image ladderBg;

    /// <summary> 
    /// 初始化UI
    /// </summary> 
    protected override void Awake()
    {
        // Registers this controller on the shared ladder data; OnDestroy sets it back to null.
        DataPort.ladder.LadderController = this;
        // Turns on currency type 6 in the top bar while this screen exists; OnDestroy turns it
        // off.
        MainTop.SetMoneyTypeDic(6, true);
        beforeVip = DataPort.user.GetUser().vip;
        formationData = new ForamtionData();
        formationData.curFormationType = FormationType.LADDER;
        base.Awake();
        // Selects offset 0, used in every standS index as (positionLadder - 1) + heroStartIndex.
        heroStartIndex = herostartIndexArr[1];
    }

    void Start()
    {
        
    }
    void init()
    {
        // Request to the server; the screen is only rebuilt in CallBackInit when the reply
        // arrives.
        _isInit = true;
        SocketController.api("Ladder.InitLadder", null, CallBackInit, true);
    }

    /// <summary>
    /// Rebuilds the whole screen after Ladder.InitLadder. loadHero and loadRide do nothing unless
    /// their flags were cleared, so a second show keeps the existing models.
    /// </summary>
    void CallBackInit(JsonData d)
    {
        _isInit = true;
        UIUpdateBaseInfo();
        setButtonState();
        loadHero();
        loadRide();
        UpdateUIChangllePlayers();
        UpdateFightPower();
        DataPort.loader.Close();
        // Closes the loading overlay once more a second later; OnAfterShow opened it before the
        // request.
        Invoke("CancelBlock", 1f);
        WeakTip.onClickBtnNext(gameObject, "LadderPanel");
        DataPort.redMessage.UpdateMessageByName("ladder/record");
    }

    void CancelBlock()
    {
        DataPort.loader.Close();
    }

    /// <summary>
    /// Shows the ride equipped for the ladder formation. Without one the ride stand is hidden and
    /// the hero container moves to x = -60 to take its place; with one it returns to x = 0, keeping
    /// its y.
    /// </summary>
    void loadRide()
    {
        if (_isSetRide)
        {
            return;
        }
        _isSetRide = true;
        User_ride ride = DataPort.ride.GetEquipedUserRide(FormationType.LADDER);
        RectTransform standRect = heroCont.GetComponent<RectTransform>();
        if (ride != null)
        {
            standHelp.gameObject.SetActive(true);
            standHelp.Data = ride.BaseRide;           
            standRect.anchoredPosition = new Vector2(0, standRect.anchoredPosition.y);
        }
        else
        {
            standHelp.Data = null;
            standHelp.gameObject.SetActive(false);
            standRect.anchoredPosition = new Vector2(-60, standRect.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Destroys any previous hero models and builds one per ladder pet on a main position. Pets
    /// above FORMATION_NUM are backups and get no model here.
    /// </summary>
    void loadHero()
    {
        if (_isSetHero)
        {
            return;
        }
        _isSetHero = true;
        if (listHeroModel != null)
        {
            for (int i = 0; i < listHeroModel.Count; i++)
            {
                GameObject.Destroy(listHeroModel[i].gameObject);
            }
            listHeroModel.Clear();
        }

        listHeroModel = new List<HeroModel>();

        // Only main positions (1 to FORMATION_NUM) are drawn; this same filter is used in
        // UpdateFightPower, SetHeroModelActive and the fight setup.
        List<User_pet> list_user = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        for (int i = 0; i < list_user.Count; i++)
        {
            HeroModel heroModel = GameObject.Instantiate(heroModleRes) as HeroModel;
            // The follow behaviour on the template copy is switched off, so the model stays where
            // it is placed under its stand.
            FollowObjRes res = heroModel.GetComponent<FollowObjRes>();
            if (res)
            {
                res.enabled = false;
            }
            heroModel.personSize = 60;
            // Stand index from the ladder position: positionLadder 3 with heroStartIndex 0 gives
            // standS[2]. A position past the end of standS would throw.
            standS[(list_user[i].positionLadder -1) + heroStartIndex].gameObject.SetActive(true);
            heroModel.transform.SetParent(standS[(list_user[i].positionLadder - 1) + heroStartIndex].transform, false);
            heroModel.Data = list_user[i];
            listHeroModel.Add(heroModel);
        }
        // After placing heroes, rebuilds the extra-position icons and reports the ladder fight
        // power to the server if it changed.
        InitCheckPosAdd();
        CallToUpdateFight();
    }
    /// <summary>
    /// Builds up to two extra-position icons from the ladderPosAdd setting. It needs at least two
    /// comma-separated entries, each "showLevel-openLevel" with integers. An icon appears once the
    /// user level reaches its show level and carries the pet on position 11 or 12.
    /// </summary>
    void InitCheckPosAdd()
    {
        listFormationAddPosOBJ.Clear();
        if (formationData.curFormationType == FormationType.LADDER)//天梯条件下
        {
            #region 生成出手图标
            string[] items = DataPort.BaseInit.ladderPosAdd.ToArray(',', true, true);
            string[] itemOneData = items[0].ToArray('-', true, true);
            string[] itemTwoData = items[1].ToArray('-', true, true);

            int itemOneShowLV = int.Parse(itemOneData[0]);
            int itemOneOpenLV = int.Parse(itemOneData[1]);
            int itemTwoShowLV = int.Parse(itemTwoData[0]);
            int itemTwoOpenLV = int.Parse(itemTwoData[1]);
            if (DataPort.user.data.lv >= itemOneShowLV)
            {
                FormationAddPosOBJ obj = new FormationAddPosOBJ();
                obj.showLv = itemOneShowLV;
                obj.openLv = itemOneOpenLV;
                obj.userPet = userPetFormationType(11);
                listFormationAddPosOBJ.Add(obj);
            }
            if (DataPort.user.data.lv >= itemTwoShowLV)
            {
                FormationAddPosOBJ obj = new FormationAddPosOBJ();
                obj.showLv = itemTwoShowLV;
                obj.openLv = itemTwoOpenLV;
                obj.userPet = userPetFormationType(12);
                listFormationAddPosOBJ.Add(obj);
            }

            // Count 0 falls to the switch below, which hides the widget; otherwise the widget is
            // shown and reloaded with the icon list.
            if (listFormationAddPosOBJ.Count > 0)
            {
                formationPosAdd.gameObject.SetActive(true);
                formationPosAdd.SetData(listFormationAddPosOBJ.Count);
                formationPosAdd.dataList = listFormationAddPosOBJ;
                formationPosAdd.Reload();
            }
            switch (listFormationAddPosOBJ.Count)
            {
                case 0:
                    formationPosAdd.gameObject.SetActive(false);
                    break;
                default:
                    // Shifts the widget left as icons are added: one icon gives x = 120, two give
                    // 120 - 90 = 30.
                    formationPosAdd.transform.SetLocalPositionX((120 - (listFormationAddPosOBJ.Count - 1) * 90));
                    break;
            }
            #endregion
        }
    }
    //从阵位索引得到我方英雄
    User_pet userPetFormationType(int _index)
    {
        // Looks up the pet whose position field for the current formation type equals the index;
        // the result is null when no pet holds that slot or the type has no case.
        User_pet _userPet = null;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                _userPet = DataPort.pet.GetAllUserPet().Find(p => p.position == _index);
                break;
            case FormationType.PIG://猪八戒背媳妇
                _userPet = DataPort.pet.GetAllUserPet().Find(p => p.positionPig == _index);
                break;
            case FormationType.MAID:
                _userPet = DataPort.pet.GetAllUserPet().Find(p => p.positionMaid == _index);
                break;
            case FormationType.LADDER:
                _userPet = DataPort.pet.GetAllUserPet().Find(p => p.positionLadder == _index);
                break;
        }
        return _userPet;
    }

    void UpdateFightPower()
    {
        List<User_pet> list_user = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d=>d.positionLadder<=DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        int sum = 0;
        for (int i = 0; i < list_user.Count; i++)
        {
            sum += list_user[i].FightPower;
        }
        // "N0" prints the summed power as a whole number with group separators.
        myFightPower.text = sum.ToString("N0");
    }
    /// <summary>
    /// Shows or hides the hero models and their stands. listHeroModel[i] is paired with the i-th
    /// filtered pet, so this relies on the pet list keeping the order used in loadHero.
    /// </summary>
    void SetHeroModelActive(bool value)
    {
        List<User_pet> list_user = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        for (int i = 0; i < list_user.Count; i++)
        {
            listHeroModel[i].gameObject.SetActive(value);
            standS[(list_user[i].positionLadder - 1) + heroStartIndex].gameObject.SetActive(value);
        }
    }

    

    

    /// <summary>
    /// Redraws the opponent cells only when the VIP level differs from the one last recorded, then
    /// stores the new level.
    /// </summary>
    void onUpdateVipCount(User user)
    {
        if (beforeVip != DataPort.user.GetUser().vip)
        {
            UpdateUIChangllePlayers();
        }
        beforeVip = DataPort.user.GetUser().vip;
    }

    /// <summary>
    /// Draws one cell per opponent in the shared ladder data; nothing is drawn while that data or
    /// its list is null.
    /// </summary>
    public void UpdateUIChangllePlayers()
    {
        if (DataPort.ladder.userLadder != null)
        {
            List<LadderPlayerChallengeVo> temp = DataPort.ladder.userLadder.listLadderPlayerInfoVo;
            if (temp != null)
            {
                int tempLength = temp.Count;
                for (int i = 0; i < tempLength; i++)
                {
                    LadderPlayerChallengeVo rankInfo = temp[i];
                    updatePlayersInfo(rankInfo, i);
                }
            }
        }
    }

    /// <summary>
    /// Creates or updates the cell at the given slot. The slot list has four entries, so index must
    /// be 0 to 3.
    /// </summary>
    void updatePlayersInfo(LadderPlayerChallengeVo vo, int index)
    {
        if (listPlayersInfo == null)
        {
            listPlayersInfo = new List<LadderPlayerChallenge>();
            for (int i = 0; i < 4; i++)
            {
                listPlayersInfo.Add(null);
            }
        }
        if (listPlayersInfo[index] == null)
        {
            LadderPlayerChallenge temp = GameObject.Instantiate(challengePlayer) as LadderPlayerChallenge;
            // Click and challenge handlers are attached once when the cell is created. The sweep
            // handler depends on isLowChallenge, which can change with each update.
            temp.actionCell += OnClickCell;
            temp.actionChallenge += OnClickPlayerChallenge;
            if (vo.isLowChallenge)
            {
                temp.actionSweep += OnClickPlayerSweep;
            }
            temp.Vo = vo;
            temp.gameObject.transform.SetParent(challengeGroup, false);
            listPlayersInfo[index] = temp;
        }
        else
        {
            // Removing before adding keeps at most one sweep handler on a reused cell, and leaves
            // none when the new opponent cannot be swept.
            listPlayersInfo[index].actionSweep -= OnClickPlayerSweep;
            if (vo.isLowChallenge)
            {
                listPlayersInfo[index].actionSweep += OnClickPlayerSweep;
            }
            listPlayersInfo[index].Vo = vo;
        }
    }

    /// <summary>
    /// Sweeps an opponent: reports a won raid with Ladder.fightEnd and shows the rewards without a
    /// battle. The level and experience are read before the request so the reply can be compared
    /// with the state before the sweep.
    /// </summary>
    void OnClickPlayerSweep(string obj)
    {
        if (!DataPort.ladder.isCanChanglle())
        {
            DataPort.tip.ViewSys(Language.Get(25001));
            return;
        }
        User_pet person = DataPort.pet.GetUserPetPID(DataPort.user.data.roleId);
        int _lastExp = person.LvExp;
       
        int _expMax = person.LvExpMax;
        int _lv = DataPort.user.data.lv;
        int _beforeHistroyRank = DataPort.ladder.userLadder.rank;
       
        JsonData jd = new JsonData();
        jd["puid"] = obj;
        jd["isWin"] = 1;
        jd["isRaids"] = 1;
        SocketController.api("Ladder.fightEnd", jd, (JsonData d) =>
        {
            string str = JsonMapper.ToJson(d);
            LadderFightEndVo vo = new LadderFightEndVo();
            Base_exp _baseExperience = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + _lv);
            // Total experience = experience within the level plus exp2 from the base_exp row of
            // that level, once with the pre-sweep level and once with the current one.
            vo.lastExpSum = _lastExp + _baseExperience.exp2;
            User_pet person2 = DataPort.pet.GetUserPetPID(DataPort.user.data.roleId);
            _baseExperience = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + DataPort.user.data.lv);
            vo.curExpSum = person2.exp + _baseExperience.exp2;
            if (((IDictionary)d).Contains("data"))
            {
                string _data = (string)d["data"];
                // Reply data is a comma list whose first field is the new rank. With "spar" in it
                // the award takes two fields: for example "5,x,spar,20,3" gives awards "spar,20"
                // and history rank 3; otherwise field 2 is the award and field 3 the history rank.
                string[] _strArr = _data.Split(',');
                vo.rank = System.Convert.ToInt32(_strArr[0]);
                if (_data.IndexOf("spar") != -1)
                {
                    vo.awards = _strArr[2] + "," + _strArr[3];
                    vo.histroyRank = System.Convert.ToInt32(_strArr[4]);
                }
                else
                {
                    vo.awards = _strArr[2];
                    vo.histroyRank = System.Convert.ToInt32(_strArr[3]);
                }
                
            }
            DataPort.tip.ViewAwardList(vo.awards);
            // Hides the sweep result panel and reloads the ladder from the server so rank and
            // count are up to date.
            OnClickSweepReturn();
        }, true);
    }
    void OnClickSweepReturn()
    {
        fightSweepResultController.gameObject.SetActive(false);
        init();
    }

    /// <summary>
    /// Starts a challenge. With no challenges left it opens the buy-more flow instead.
    /// </summary>
    void OnClickPlayerChallenge(string obj)
    {
        if ((Singleton.Instance.curServerTime - currTime) < 1)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        if (!DataPort.ladder.isCanChanglle())
        {
            OnClickBtnAddChangeChallenge();
            return;
        }
        ChanglleUID = obj;  //这是为了 换一批匹配对手改变状态而设置的
        // When the formation check returns true it has taken over (for example by showing a
        // dialog) and will call OnClickSetFormation or GoFight itself; otherwise the fight starts
        // at once.
        if (DataPort.pet.StartFightCheckFormation(FormationType.LADDER, OnClickSetFormation, GoFight))
        {
            return;
        }
        GoFight();
    }
    void GoFight()
    {
        // Blocks the fight while the ladder refresh check reports true, showing tip 23058 instead.
        if(DataPort.func.CheckRefreshTime("Ladder"))
        {
            DataPort.tip.ViewSys(Language.Get(23058));
            return;
        }
        JsonData jd = new JsonData();
        jd["puid"] = ChanglleUID;
        SocketController.api("Ladder.ReadyFight", jd, CallBackCanEnterChallenge ,true);
    }
    /// <summary>
    /// Cancels any pending delayed call of this same method.
    /// </summary>
    void CancelWaitJava()
    {
		if (IsInvoking("CancelWaitJava"))
		{
			CancelInvoke("CancelWaitJava");
		}
    }
    /// <summary>
    /// Turns the Ladder.ReadyFight reply into battle data. Each entry of "players" is passed to the
    /// same FightPlayerVO, so with several entries the later ones are written over the earlier
    /// ones.
    /// </summary>
    void CallBackCanEnterChallenge(JsonData data)
    {
        IDictionary dic = (IDictionary)data;
        FightPlayerVO playerInfo = new FightPlayerVO();
        if (dic.Contains("players"))
        {
            JsonData list_player = data["players"];
            for (int i = 0; i < list_player.Count; i++)
            {
                playerInfo.SetData(list_player[i], FightStartTypeEnum.Ladder);
            }
        }
        //准备进入战斗场景的数据
        FightVo_Ladder _fightVo = new FightVo_Ladder();
        _fightVo.list_userPet_my = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        _fightVo.list_userPet_enemy = playerInfo.listUserPets.FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        // Pets above FORMATION_NUM on either side are backups; the backup lists are set only when
        // not empty, otherwise left at their defaults.
        List<User_pet> list_user_my = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder > DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        List<User_pet> list_user_enemy = playerInfo.listUserPets.FindAll(d => d.positionLadder > DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        if (list_user_my.Count > 0)
        {
            _fightVo.myBackup = list_user_my;
        }
        if (list_user_enemy.Count > 0)
        {
            _fightVo.enemyBackup = list_user_enemy;
        }
        // Both sides need at least one pet on a main position or the fight is cancelled with a
        // message.
        if (_fightVo.list_userPet_my.Count <= 0 || _fightVo.list_userPet_enemy.Count <= 0)
        {
            DataPort.tip.ViewSys("请布阵至少一个英雄");
            return;
        }
        List<User_pet> temp_list1 = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        XorInt _fightNumber = 0;
        for (int i = 0; i < temp_list1.Count; i++)
        {
            _fightNumber += temp_list1[i].FightPower;
        }
        _fightVo.fight_my = _fightNumber;
        _fightVo.fight_enemy = playerInfo.fight;
        _fightVo.name_my = DataPort.user.GetUser().name;
        _fightVo.name_enemy = playerInfo.name;
        // halfAward is split on '&' into the drop list shown with the battle.
        _fightVo.awardsDrop = data["halfAward"].ToString().ToArray('&', true, true);
        User_ride person = DataPort.ride.GetEquipedUserRide(FormationType.LADDER);
        // Ride id 0 stands for no ride equipped.
        _fightVo.rid = person != null ? person.rid : 0;

        FightBasePropertyData baseP = new FightLadderPropertyData();
        Dictionary<string, object> dic1 = new Dictionary<string, object>();
        dic1.Add("plv",DataPort.user.GetUser().plv);
        baseP.SetData(dic1);
        // Registers the player's plv for the "Role" side of ladder fights before the battle
        // starts.
        DataPort.fightProperty.Add("Role", FightStartTypeEnum.Ladder,baseP);
        startFightGame(_fightVo);
    }

    /// <summary>
    /// Closes the title-receive view, then hands the data to the startFight handler if one is
    /// attached; otherwise it loads the battle scene.
    /// </summary>
    public void startFightGame(FightVo_Ladder vo)
    {
        DataPort.titleRecevie.Close();
        if (startFight != null)
        {
            startFight(vo);
            return;
        }
        GameInfo.LoadBattleScene(vo);
    }

    /// <summary>
    /// Activates each transform whose index is in listInt and deactivates the rest; listInt [1]
    /// hides element 0 and shows element 1.
    /// </summary>
    void SetActiveInTransformList(List<Transform> tranformList, List<int> listInt)
    {
        for (int i = 0; i < tranformList.Count; i++)
        {
            if (listInt.IndexOf(i) != -1)
            {
                tranformList[i].gameObject.SetActive(true);
            }
            else
            {
                tranformList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens a profile tip for an opponent by requesting Chat.GetChatPlayerData with the opponent
    /// uid and type 1. The uid string must parse as an int.
    /// </summary>
    void OnClickCell(LadderPlayerChallengeVo c)
    {
        int current = Singleton.Instance.curServerTime;
        if ((current - time) < 1)
        {
            return;
        }
        time = current;
        Rank.RankingVo vo = new Rank.RankingVo();
        vo.uid = System.Convert.ToInt32(c.uid);
        vo.lv = c.level;
        vo.name = c.name;
        vo.data = c.fight.ToString();
        JsonData jd = new JsonData();
        jd["fid"] = vo.uid;
        List<User_pet> list = c.pets;
        JsonData jd1 = new JsonData();
        jd1["ouid"] = vo.uid;
        jd1["type"] = 1; 
        SocketController.api("Chat.GetChatPlayerData", jd1, (JsonData d) =>
        {
            TipUserInfoVo vo1 = new TipUserInfoVo();
            vo1.uid = vo.uid.ToString();
            vo1.data = d;//object
            DataPort.tip.ViewUserInfo(vo1);
            return;
        }, true);
    }


    public void OnClickBtnBackToMain()
    {
        MainController.CloseUI("Ladder");
    }

    /// <summary>
    /// Starts the three-second lockout that blocks another opponent refresh.
    /// </summary>
    void RefreshWait() 
    {
        _isWaiting = true;
        Invoke( "StopWaitRefresh" , 3f );
    }

    void StopWaitRefresh() 
    {
        _isWaiting = false ;
        CancelInvoke("StopWaitRefresh");
    }

    /// <summary>
    /// Refreshes the opponent list through Ladder.RefreshPlayer. The lockout starts before the
    /// challenge check, so a click with no challenges left still blocks refreshing for three
    /// seconds without sending a request.
    /// </summary>
    public void OnClickChangeChallenge()
    {
        bool _isChange = true;
        if (_isWaiting)
        {
            DataPort.tip.ViewSys(Language.Get(25003));
            return;
        }
        RefreshWait();
        if (!User_ladder.hasEnteranceLadder())
        {
            _isChange = true;
        }
        if (!DataPort.ladder.isCanChanglle())
        {
            return;
        }
        
        if (_isChange)
        {
            SocketController.api("Ladder.RefreshPlayer", null, CallbackRefeshPlayer, true);
        }
    }
    /// <summary>
    /// Runs only when no challenges are left: offers to buy more if more can be bought; otherwise,
    /// if a next VIP level exists, offers to open the VIP view, else shows the highest-VIP message.
    /// </summary>
    public void OnClickBtnAddChangeChallenge()
    {
        if (!DataPort.ladder.isCanChanglle())
        {
            if(DataPort.ladder.isCanAddCountChanglle())//可以加着买次数
            {
                showTipMessage();
            }
            else
            {
                int _vip = DataPort.user.GetUser().vip;
                // A null result for vip + 1 means the user is already on the last VIP level.
                Base_vip _baseVip = DataPort.vip.SelectFirstBase(_vip + 1);
                if(_baseVip != null)
                {
                    TipDialogVo ttv = new TipDialogVo();
                    ttv.isAnswer = true;
                    ttv.content = Language.Get(25004);
                    ttv.enterBtnName = Language.Get(25005);
                    ttv.onEnter = delegate()
                    {
                        MainController.OpenUI("VIP", null, null, true, false, (GameObject o) =>
                        {
                            UIView stv = o.GetComponent<UIView>();
                            stv.stateTransform[1].callBeforeEnterState.AddListener(delegate ()
                            {
                                return;
                            });
                        });
                    };
                    DataPort.tip.ViewDialog(ttv);
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(25006));//已经是vip最高级
                }
                
            }
        }
    }
    void showTipMessage()
    {
        TipDialogVo ttv = new TipDialogVo();
        // Dialog text 233 filled with the current price and purchase count from the ladder data.
        ttv.content = Language.Get(233, new string[] {DataPort.ladder.userLadder.addCountPrice.ToString(), DataPort.ladder.userLadder.addCount.ToString() });
        ttv.enterContent = Language.Get(25008);
        ttv.isAnswer = true;
        ttv.onEnter = OnClickBtnBuyCount;
        DataPort.tip.ViewDialog(ttv);
    }
    /// <summary>
    /// Without enough spar the player is offered the charge view; otherwise Ladder.BuyCount is
    /// sent.
    /// </summary>
    void OnClickBtnBuyCount()
    {
        if (!DataPort.ladder.isSparEnough())
        {
            DataPort.tip.ViewAnswerGo(Language.Get(25009), Language.Get(25010), () =>
            {
                MainController.OpenUI("Charge");
            },null);
            return;
        }
        SocketController.api("Ladder.BuyCount", null, CallbackAddCount, true);
    }
    void CallbackAddCount(LitJson.JsonData obj)
    {
        // The purchase reply replaces the ladder data; the count label, buttons and both red-dot
        // markers are then refreshed from it.
        DataPort.ladder.userLadder.SetData(obj);
        UIUpdateBaseInfo();
        setButtonState();
        DataPort.redMessage.UpdateMessageByName("copyAct/ladder");
        DataPort.redMessage.UpdateMessageByName("copyAct");
    }
    void CallbackRefeshPlayer(LitJson.JsonData jd)
    {
        DataPort.ladder.refreshPlayers(jd);
        UpdateUIChangllePlayers();
    }
    public void OnClickBtnShop()
    {
        MainController.OpenUI("Exchange", UIController.instance.canvasFront.gameObject, new ExchangeOpenVO(Exchange.TYPE_LADDER, false));
    }
    /// <summary>
    /// Opens the formation editor over this view, hiding the heroes, ride, formation button and
    /// extra-position icons so they do not show through. When the editor's state 1 has been
    /// entered, UpdateFormation runs and brings them back.
    /// </summary>
    public void OnClickSetFormation()
    {
        ForamtionData forData = new ForamtionData();
        forData.curFormationType = FormationType.LADDER;
        forData.bgFight = ladderBg.sprite;
        SetHeroModelActive(false);
        SetButtonActive(false);
        SetRideModelActive(false);
        obj_FormationAdd.SetActive(false);//天梯按钮设置
        UIViewSwitcher.LoadToState(MainController.ContainerTop.transform, "Formation", ViewState.Show, forData, true, false, false,
            delegate(GameObject o)
            {
                UIView _uiView = o.GetComponent<UIView>();
                _uiView.stateTransform[1].callAfterEnterState.AddListener(UpdateFormation);
                Teach.StepNext();
            });
    }
    void SetButtonActive(bool v)
    {
        btnFormation.gameObject.SetActive(v);
    }

    void UpdateFormation()
    {
        // Both flags are cleared first, otherwise loadHero and loadRide would return without
        // rebuilding.
        _isSetHero = _isSetRide = false;
        loadHero();
        loadRide();
        UpdateFightPower();
        SetRideModelActive(true);
        SetHeroModelActive(true);
        SetButtonActive(true);
        obj_FormationAdd.SetActive(true);//天梯按钮设置
    }
    /// <summary>
    /// Sends the ladder fight power to the server only when it differs from the cached value, and
    /// updates the cache first so the same value is not sent twice.
    /// </summary>
    void CallToUpdateFight()
    {
        int _fight = User_pet.UserLadderPower;
        if (DataPort.ladder.fightLadder != _fight)
        {
            DataPort.ladder.fightLadder = _fight;
            JsonData jd = new JsonData();
            jd["lf"] = _fight.ToString();
            SocketController.api("Fight.UpdateLadderFight", jd, (JsonData d) => { }, true);
        }
    }
    void SetRideModelActive(bool v)
    {
        standHelp.gameObject.SetActive(v);
    }

    public void OnClickBtnRule()
    {
        JsonData v = new JsonData();
        // Sends the best and current rank to the rules view so it can show the rewards for each.
        v["oldMaxRank"] = DataPort.ladder.userLadder.oldMaxRank;//最高排名的奖励
        v["rank"] = DataPort.ladder.userLadder.rank;//现在排名的奖励
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "LadderInstruction", ViewState.Show, v );
    }

    public void UIUpdateBaseInfo()
    { 
        myRanking.text = DataPort.ladder.userLadder.rank.ToString("N0");
        // Shows remaining challenges against a fixed total: 3 left gives "3/10".
        myLastChallengeTimes.text = DataPort.ladder.userLadder.count.ToString() + "/" + 10;
    }

    /// <summary>
    /// Shows button 0 when a challenge is possible and button 1 when none is left. Button 1 is
    /// greyed when no more challenges can be bought, so buttonGroup needs at least two entries.
    /// </summary>
    void setButtonState()
    {
        List<int> isList = new List<int>();
        if (!DataPort.ladder.isCanChanglle())
        {
            isList.Add(1);
        }
        else
		{
			isList.Add(0);
		}
        SetActiveInTransformList(buttonGroup, isList);
        Func.SetGrey(buttonGroup[1].gameObject, !DataPort.ladder.isCanAddCountChanglle(), true, true);

        isList = null;
    }

    public void OnClickBtnRankList()
    {
        MainController.OpenUI("Ranking", null,Rank.RankType.Pk);
    }
    public void OnClickBtnBattleRecord()
    {
        if ((Singleton.Instance.curServerTime - currTime) < 1)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        SocketController.api("Ladder.getRecord", null, CallbackFightRecordData, true);
    }
    void CallbackFightRecordData(LitJson.JsonData obj)
    {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "LadderFightRecord", ViewState.Show, obj );
    }
    /// <summary>
    /// Releases the opponent cells and hero models, drops the fight handler, hides currency type 6
    /// and unregisters from the shared ladder data.
    /// </summary>
    void OnDestroy()
    {
        if (listPlayersInfo != null)
        {
            listPlayersInfo.Clear();
        }
        listPlayersInfo = null;
        if (listHeroModel != null)
        {
            for (int i = 0; i < listHeroModel.Count; i++)
            {
                GameObject.Destroy(listHeroModel[i]);
            }
            listHeroModel.Clear();
        }

        listHeroModel = null;
        startFight = null;
        MainTop.SetMoneyTypeDic(6, false);
        DataPort.ladder.LadderController = null;
    }

    /// <summary>
    /// Each time the view is shown it opens the loader and requests fresh ladder data. A refresh
    /// lockout cancelled on hide is restarted here with a full three seconds.
    /// </summary>
    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        DataPort.loader.Open();
        if (_isWaiting && !IsInvoking("StopWaitRefresh"))
        {
            Invoke("StopWaitRefresh", 3f);
        }
        init();
    }

    protected override void OnBeforeHide()
    {
        base.OnBeforeHide();
        // Hides the hero container and stops the lockout timer; _isWaiting stays true until the
        // view is shown again and the timer runs out.
        heroCont.SetActive(false);
        if (IsInvoking("StopWaitRefresh"))
        {
            CancelInvoke("StopWaitRefresh");
        }
    }

}
