/*
 * Prepares a guild boss challenge. It shows the prize items, refresh cost, fight power, remaining
 * attempts and the boss's special heroes, greying those the player has not deployed. Refreshing
 * the opponent costs spar and asks for confirmation when two or more special heroes are ready.
 * Starting a fight first passes a formation check, then stores player level and inspire bonus as
 * fight properties and loads the battle scene with the fight row named by the prize config.
 * Visiting the formation screen hides the hero loader, and the whole hero state is rebuilt on
 * return.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;


public class GuildBossReadyFight : MonoBehaviour {
    [SerializeField]
    private Image BG;
    
    [SerializeField]
    private Text txt_power;
    [SerializeField]
    private Text txtFightNum;
    [SerializeField]
    private Text txtRefreshCost;
    [SerializeField]
    private CellItemList cellItemList;
    [SerializeField]
    private CellItemList cellHeroList;
    [SerializeField]
    private CopyLoadHeroCH loadHeroCH;
    [SerializeField]
    private CopyLoadHeroTW loadHeroTW;
    /// <summary>
    /// Chosen once in Awake; every later ride and hero load goes through it.
    /// </summary>
    CopyLoadHero currLoad;//当前的加载器
    int superRoleNum;

    void Awake() {
        // Only TW uses the TW loader; CH and every other language use the CH loader.
        if (LanguageConfig.ID == LanguageType.CH)
	    {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
	    }	 
	    else if (LanguageConfig.ID == LanguageType.TW)
	    {
            loadHeroCH.gameObject.SetActive(false);
            loadHeroTW.gameObject.SetActive(true);
            currLoad = loadHeroTW;
	    }
        else
        {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
        }

        
    }

    /// <summary>
    /// Called on entry; init reads the prize config and the challenge data from DataPort.guild,
    /// then the background sprite is loaded from the "town/ui" bundle.
    /// </summary>
    public void BefofEnter() {
        init();
        BG.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui","2_1");
    }
    private void init()
    {
        DataPort.note.View(false);
        // The floor buttons are hidden only when a MainController instance exists.
        if (MainController.instance) MainController.instance.FloorBtns.gameObject.SetActive(false);

        cellItemList.setData(DataPort.guild.guildBossPrizeData.award, ',', false, true, true);
        txtRefreshCost.text = DataPort.guild.guildBossPrizeData.cost + Language.Get(23071);
        SuperHero();     
        currLoad.loadRide ();
        currLoad.loadHero();
        updataUI();
        // Each new hero cell is moved under its wrapper's "contParent" child. The wrapper's "Text"
        // label gets a quality tag for quality 3, 4 or 5, and any other quality leaves the label
        // unchanged.
        cellHeroList.newObjCB = delegate(GameObject arg1, CommonCell arg2, int arg3) {
            Transform trans = arg1.transform.FindChild("contParent");
            arg2.transform.SetParent(trans, false);
            Transform trrrrs = arg1.transform.FindChild("Text");
            Text text = trrrrs.GetComponent<Text>();
            switch (arg2.Data.quality)
            {
                case 3:
                    text.text = Language.Get(23072);
                    break;
                case 4:
                    text.text = Language.Get(23073);
                    break;
                case 5:
               
                text.text = Language.Get(23074);
                    break;
            }
           
        };
    }
    //更新英雄状态
    private void SuperHero()
    {
        // superRoleNum counts cells whose pet is owned, above level 0 and placed (position above
        // 0). It is reset here, grows as the list updates each cell, and OnClickRefresh reads it.
        superRoleNum = 0;
        cellHeroList.OnUpdateCommonCell = (i , petItem) =>
        {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            User_pet userpet = DataPort.pet.GetUserPetPID(petItem.Data.baseId);
            if (userpet != null && userpet.lv > 0 && userpet.position > 0)
            {
                petItem.setGrey(false, true);
                superRoleNum++;
            }
            else
            {
                petItem.setGrey(true, false);
            }
        }; 
        
        // Rebuilds the hero list from the boss's challenge pet ids.
        cellHeroList.setData(GetPetStr(), ',', false,true,true);
    }
    /// <summary>
    /// Turns the challenge ids into the item string that setData parses. For example, "12,34"
    /// becomes "p_12:1,p_34:1", and an empty challenge gives an empty string.
    /// </summary>
    private string GetPetStr()
    {
        string[] strs = DataPort.guild.userGuildBoss.challenge.ToArray(',',true,true);
        int strLen = strs.Length;
        string petsStr = string.Empty;
        for (int i = 0; i < strLen; i++)
        {
            petsStr = petsStr == string.Empty ? "p_"+strs[i]+":1" : petsStr + ",p_" + strs[i] + ":1";
        }
        return petsStr;
    }

    private void updataUI() {
        // Fight power is shown with digit grouping and no decimals, so 12345 shows as "12,345"
        // under an English culture.
        txt_power.text = User_pet.UserFightPower.ToString("N0");
        txtFightNum.text = Language.Get(23075)+DataPort.guild.userGuildBoss.num;
    }

    /// <summary>
    /// 刷新对手
    /// </summary>
    public void OnClickRefresh()
    {
        // Without enough spar only the 14 message appears. With enough spar and two or more ready
        // special heroes, a confirm dialog shows first and its enter button calls Refresh;
        // otherwise Refresh runs at once.
        if (DataPort.user.data.spar < DataPort.guild.guildBossPrizeData.cost)
        {
            DataPort.tip.ViewSys(Language.Get(14));
        }
        else
        {
            if (superRoleNum >= 2)
            {
                TipDialogVo vo = new TipDialogVo();
                vo.content = Language.Get(23076);
                vo.isAnswer = true;
                vo.enterBtnName = Language.Get(27);
                vo.cancelBtnName = Language.Get(25);
                vo.onEnter = Refresh;
                DataPort.tip.ViewDialog(vo);
            }
            else {
                Refresh();
            }
        }
    }

    void Refresh()
    {
        JsonData obj = new JsonData();
        // On success the hero list is rebuilt, which resets superRoleNum and counts it again.
        SocketController.api("GuildBoss.refresh", obj, delegate (JsonData d)
        {
            DataPort.tip.ViewSys(Language.Get(23077));
            SuperHero();
        });
    }
    /// <summary>
    /// 发起挑战
    /// </summary>
    public void OnClickFight() {
        // When the formation check returns false the fight starts at once; otherwise the check is
        // handed OnClickFormation and GoFight as its callbacks.
        if (DataPort.pet.StartFightCheckFormation(FormationType.NORMAL,OnClickFormation,GoFight) == false)
        {
            GoFight();
        }
    }

    private void GoFight()
    {
        // With no attempts left (num below 1), only a message is shown.
        if (DataPort.guild.userGuildBoss.num < 1)
        {
            DataPort.tip.ViewSys(Language.Get(23078));
        }
        else
        {
             //设置玩家属性
		    FightGuildBossPropertyData data = new FightGuildBossPropertyData ();
            // Player level and the guild inspire bonus are registered under "Role" for the
            // BossGuild fight type before the battle scene loads.
            data.SetData(new Dictionary<string,object>(){
		        {"plv",DataPort.user.GetUser().plv},
                {"inspire",DataPort.guild.GetInSpireAddd()}
		    } as object);
            DataPort.fightProperty.Add ("Role",FightStartTypeEnum.BossGuild,data);

            GameInfo.LoadBattleScene (new FightStartBossGuild(){
			defalutBgm = "Bgm3",
			pauseTitle = Language.Get(23079),
                specialRoles = GetSuperPets(),
			fightData = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight","id="+DataPort.guild.guildBossPrizeData.fid, string.Empty)
		});
        }
    }
    /// <summary>
    /// Parses the comma-separated challenge ids, so "12,34" gives [12, 34].
    /// </summary>
    private List<int> GetSuperPets()
    {
        List<int> specialRoles = new List<int>();
        string[] strs = DataPort.guild.userGuildBoss.challenge.ToArray(',', true, true);
        for (int i = 0, length = strs.Length; i < length; i++)
        {
            specialRoles.Add(int.Parse(strs[i]));
        }
        return specialRoles;
    }

    public void OnClickFormation() {
        ForamtionData formationData = new ForamtionData();
        formationData.curFormationType = FormationType.NORMAL;
        formationData.bgFight = BG.sprite;
        // The hero loader is hidden once the formation view has loaded. FormatCB is hooked to the
        // enter callback of that view's stateTransform[1] to show the loader again.
        UIViewSwitcher.LoadToState(transform.parent, "Formation", ViewState.Show, formationData, true, false, false, delegate(GameObject o)
        {
            UIView view = o.GetComponent<UIView>();
            currLoad.gameObject.SetActive(false);
            view.stateTransform[1].callAfterEnterState.AddListener(FormatCB);
        });
    }

    /// <summary>
    /// Repeats the steps of init apart from the prize list, so formation changes show up in the
    /// special-hero highlight, the models and the fight power.
    /// </summary>
    void FormatCB()
    {
        currLoad.gameObject.SetActive(true);

        SuperHero();
        currLoad.loadRide();
        currLoad.loadHero();
        updataUI();
    }
    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void ClickClose(){
        MainController.CloseUI("GuildBossReadyFight", false);
    }

    void OnDestroy()
    {
      
    }
}
