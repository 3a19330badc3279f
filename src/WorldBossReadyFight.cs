/*
 * Runs the world-boss pre-battle screen, either for the player's own challenge or for joining
 * another player's fight. BefofEnter reads the WorldBossReadyFightData passed through
 * UIViewPipeline and loads today's boss settings with WorldBoss.init if they are still null. It
 * then calls init, which fills the rewards, helper slot, reminder image, featured pets, ride and
 * hero models and fight power. Opening the formation view hides the model loader, and on return
 * FormatCB rebuilds the same parts. OnClickFight checks refresh time and remaining attempts, sends
 * the matching accept call and loads the battle scene.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WorldBossReadyFight : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image BG;
    [SerializeField]
    private UnityEngine.UI.Image imgRemind;
    [SerializeField]
    private Sprite[] sprRemind;

    [SerializeField]
    private GameObject[] standS;

    [SerializeField]
    private GameObject items;

    [SerializeField]
    private RideModel standHelp;

    [SerializeField]
    private HeroModel heroModleRes;
    [SerializeField]
    private UnityEngine.UI.Text txt_power;
    [SerializeField]
    private UnityEngine.UI.Text txtFightNum;

    [SerializeField]
    private CellItemList cellItemList;	//奖励列表
    [SerializeField]
    private CellItemList cellHeroList;

    [SerializeField]
    private CopyLoadHeroCH loadHeroCH;
    [SerializeField]
    private CopyLoadHeroTW loadHeroTW;

    private List<HeroModel> listHeroModel = null;
    /// <summary>
    /// Counts featured pets that the player owns with level above 0 and position above 0. The cell
    /// callback set in SuperHero increments it.
    /// </summary>
    private int superRoleNum = 0;

    private WorldBossReadyFightData worldBossReadyFightData;

    /// <summary>
    /// The loader used for every ride and hero load; Awake fixes it to the TW loader and hides the
    /// CH one.
    /// </summary>
    private CopyLoadHero currLoad;

    void Awake()
    {
        loadHeroCH.gameObject.SetActive(false);
        loadHeroTW.gameObject.SetActive(true);

        currLoad = loadHeroTW;
    }

    public void BefofEnter()
    {
        // Must run before init, which reads fid from this data.
        worldBossReadyFightData = (WorldBossReadyFightData)UIViewPipeline.Get("WorldBossReadyFight");
        // 获取世界BOSS当天开放
        if (DataPort.worldBoss.baseWorldbossToday == null) // 是否已经调用
        {
            JsonData json = new JsonData();
            SocketController.api("WorldBoss.init", json, (JsonData d) =>
            {
                init();
            });
        }
        else
        {
            init();
        }
    }
    private void init()
    {
        DataPort.note.View(false);
        // The helper slot set next collapses when fid is the player's own uid, that is, in a
        // self-started fight.
        cellItemList.setData(DataPort.worldBoss.baseWorldbossToday.award);
        // 是否有助手位置
        items.gameObject.transform.SetLocalScaleX(worldBossReadyFightData.fid == DataPort.user.data.uid ? 0 : 1);
        // type is 1-based, so type 1 picks sprRemind[0]. type must therefore lie between 1 and
        // sprRemind.Length.
        imgRemind.sprite = sprRemind[DataPort.worldBoss.baseWorldbossToday.type - 1];
        SuperHero();
        currLoad.loadRide();
        currLoad.loadHero();

        updataUI();
    }
    private void SuperHero()
    {
        // Reset before the cells are refilled, so repeated calls from FormatCB do not add to an
        // old count.
        superRoleNum = 0;

        cellHeroList.OnUpdateCommonCell = delegate(int i, CommonCell petItem)
        {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            User_pet userPet = DataPort.pet.GetUserPetPID(petItem.Data.baseId);
            // Only owned pets with level above 0 and position above 0 are shown in colour and
            // counted; the rest are greyed.
            if (userPet != null && userPet.lv > 0 && userPet.position > 0)
            {
                petItem.setGrey(false, true);
                superRoleNum++;
            }
            else
            {
                petItem.setGrey(true, false);
            }
        };
        cellHeroList.setData(GetPetStr());
    }
    /// <summary>
    /// Turns today's comma-separated pet ids into the format setData takes, writing each id as
    /// p_&lt;id&gt;:1. For example, "3,7" becomes "p_3:1,p_7:1".
    /// </summary>
    private string GetPetStr()
    {
        string[] pets = DataPort.worldBoss.baseWorldbossToday.pet.ToArray(',');
        string str = string.Empty;
        for (int i = 0, j = pets.Length; i < j; i++)
        {
            str = (str == string.Empty)
                ? "p_" + pets[i] + ":1"
                : str + ",p_" + pets[i] + ":1";
        }
        return str;
    }
    /// <summary>
    /// 更新UI
    /// </summary>
    private void updataUI()
    {
        // N0 formats with group separators and no decimals, e.g. 12345 as 12,345 under a culture
        // that uses commas.
        txt_power.text = User_pet.UserFightPower.ToString("N0");
    }
    public void OnClickFormation()
    {
        ForamtionData forData = new ForamtionData();
        forData.curFormationType = FormationType.NORMAL;
        forData.bgFight = BG.sprite;
        // The formation view loads on this view's parent. Once it is loaded, the model loader is
        // hidden and FormatCB is hooked to run after the view's state transform at index 1
        // finishes entering.
        UIViewSwitcher.LoadToState(transform.parent, "Formation", ViewState.Show, forData, true, false, false, (GameObject o) =>
        {
            UIView formationView = o.GetComponent<UIView>();
            currLoad.gameObject.SetActive(false);
            formationView.stateTransform[1].callAfterEnterState.AddListener(FormatCB);
        });
    }
    /// <summary>
    /// Shows the loader again and redoes the pet list, models and power, since the formation may
    /// have changed them.
    /// </summary>
    private void FormatCB()
    {
        currLoad.gameObject.SetActive(true);
        SuperHero();
        currLoad.loadRide();
        currLoad.loadHero();
        updataUI();
    }
    public void OnClickFight()
    {
        // 世界boss开始，判断当前时间 判断上次退出的时间
        if (DataPort.func.CheckRefreshTime("WorldBoss"))
        {
            // A true result from CheckRefreshTime for WorldBoss stops the fight with tip 23058
            // before any request is sent.
            DataPort.tip.ViewSys(Language.Get(23058));
            return;
        }
        JsonData json1 = new JsonData();
        // 如果是自己发起的 就是消耗挑战次数
        if (worldBossReadyFightData.fid == DataPort.user.data.uid)
        {
            // 次数是否用完
            if (DataPort.worldBoss.baseWorldbossToday.times - DataPort.worldBoss.userWorldBossRank.times <= 0)
            {
                // Example: times 3 with 3 used leaves 0, so tip 50025 is shown and no request goes
                // out.
                DataPort.tip.ViewSys(Language.Get(50025));
                return;
            }
            // Own fight: accept_self carries no fields, and both uid and fid in the battle data
            // are the player's own uid.
            SocketController.api("WorldBoss.accept_self", json1, (json) =>
            {
                // point comes from the rank's total string via float.Parse, which throws if the
                // string is not a number. The fight row is looked up in base_fight by today's fid.
                GameInfo.LoadBattleScene(new FightStartBossWorld()
                {
                    uid = DataPort.user.data.uid,
                    fid = DataPort.user.data.uid,
                    point = float.Parse(DataPort.worldBoss.userWorldBossRank.total),
                    defalutBgm = "Bgm3",
                    pauseTitle = Language.Get(50038),
                    fightData = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + DataPort.worldBoss.baseWorldbossToday.fid, string.Empty)
                });
            });
        }
        // 如果是别人发起的战斗
        else
        {
            // Helper fight: the starter's uid goes out as fid and becomes the battle's fid, with
            // point fixed at 0.
            json1["fid"] = worldBossReadyFightData.fid;
            SocketController.api("WorldBoss.accept", json1, (JsonData d) =>
            {
                FightStartBossWorldHelp fightdata = new FightStartBossWorldHelp();
                fightdata.uid = DataPort.user.data.uid;
                fightdata.fid = worldBossReadyFightData.fid;
                fightdata.point = 0;
                fightdata.defalutBgm = "Bgm3";
                fightdata.pauseTitle = Language.Get(50038);
                fightdata.fightData = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + DataPort.worldBoss.baseWorldbossToday.fid, string.Empty);
                GameInfo.LoadBattleScene(fightdata);
            });
        }
    }

    /// <summary>
    /// Parses today's pet ids into integers; int.Parse throws on any piece that is not a number.
    /// </summary>
    private List<int> GetSuperPets()
    {
        List<int> petsid = new List<int>();
        string[] petstring = DataPort.worldBoss.baseWorldbossToday.pet.ToArray(',');
        for (int i = 0, j = petstring.Length; i < j; i++)
        {
            petsid.Add(int.Parse(petstring[i]));
        }
        return petsid;
    }
    public void ClickClose()
    {
        MainController.CloseUI("WorldBossReadyFight");
    }
    void OnDestroy()
    {
    }
}
