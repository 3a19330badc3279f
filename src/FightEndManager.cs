/*
 * Runs the end of a battle, from the moment a side wins or the player quits, through to the
 * settlement panel. FightEnd either chains into the next wave through FightNext, or slows the
 * scene and later fades in a white background through AppearWhiteBg; FightEndOut goes straight to
 * AppearResult. AppearResult clears enemies, lines up the player's roles and calls ViewResult.
 * ViewResult shows a placeholder result panel at once and sends the fight-type-specific end report
 * through FightEndApi. When the server replies, ViewResult builds the filled result and resets the
 * same panel kept in frBase, while the keyId captured at request time drops replies belonging to
 * an earlier fight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Battle;
using ChangePlay;
using Effect;
using LitJson;

/// <summary>
/// 描述战斗结束后，结算处理管理器
/// </summary>
public class FightEndManager : BaseISingleton<FightEndManager>
{
    /// <summary>
    /// Used both for fading the end background in (AppearWhiteBg) and for fading it out
    /// (AppearResult).
    /// </summary>
    private const float TIME_WHITE_BG = 2f;//白色背景出现需要的时间
    /// <summary>
    /// Passed to FixedMirror by SlowScene.
    /// </summary>
    private const float TIME_SLOW_SCENE = 2f;

    /// <summary>
    /// Result panel component added under the fight UI by the initial ViewResult call; the later
    /// call from the server reply only resets it, so it has to be set before that reply arrives.
    /// </summary>
    private FRBase frBase;
    /// <summary>
    /// Set by FightEndOut; it makes FightEndApi report realLost as 0 even though the fight is
    /// recorded as lost.
    /// </summary>
    private bool outOption;

    /// <summary>
    /// True from OnWinForNextFight until InitData clears it, while the game moves on to the next
    /// wave.
    /// </summary>
    public bool waitToNextFight;

    /// <summary>
    /// Role the camera focuses on with CameraType.DieStart when a non-PvP fight is won.
    /// </summary>
    [HideInInspector]
    public RoleBase lastDieRole;

    /// <summary>
    /// Captures the keyId of the current start data first, then makes a 'W.CL' call. Inside its
    /// reply, the report is built for the first matching fight-type flag. Both that reply and the
    /// report's own reply are ignored when the fight data is gone or carries a different keyId, so
    /// a late answer for a previous fight never reaches callback. If no flag matches, nothing is
    /// sent and callback never runs.
    /// </summary>
    private void FightEndApi(bool win, System.Action<LitJson.JsonData> callback)
    {
        //战斗KEY,战斗结束时候验证战斗开始时候发送的key是否一致
        FightStartTypeVo fightStartVo = GameInfo.fightSType.fightStartType;
        int key = fightStartVo.keyId;
        SocketController.api("W.CL", null, (data) =>
        {
            if (GameInfo.fightSType == null || GameInfo.fightSType.fightStartType == null || GameInfo.fightSType.fightStartType.keyId != key)
            {
                return;
            }

            // 1 only for a genuine loss; a quit through FightEndOut sends 0, and so does a win.
            int realLost = (!win && !outOption) ? 1 : 0;
            System.Action<JsonData> addRoleData = (d) =>
            {
                // Every report carries the role data string prefixed with '#', plus realLost,
                // added just before it is sent.
                d["_roleData"] = "#" + new SafetyDetectionData().GetString(false);
                d["realLost"] = realLost;
            };

            // Read before the request so afterApi can compare: if the value was 0 and differs once
            // the reply arrives, isFirstLost is raised.
            int lostTips = DataPort.user.data.lostTips;
            System.Action<JsonData> afterApi = (d) =>
            {
                if (GameInfo.fightSType == null || GameInfo.fightSType.fightStartType == null || GameInfo.fightSType.fightStartType.keyId != key)
                {
                    return;
                }

                if (lostTips == 0 && lostTips != DataPort.user.data.lostTips)
                    GameInfo.isFirstLost = true;
                
                callback(d);
            };

            // Branches are tested in this order, and only the first true flag sends a report.
            if (GameInfo.fightSType.isCopy || GameInfo.fightSType.isWildBoarCopy)
            {
                FightStartCommon copyVo = GameInfo.fightSType.fightStartCommon;
                //打开副本
                JsonData Dcopy = new JsonData();
                Dcopy["cid"] = copyVo.id;
                Dcopy["FT"] = copyVo.ft;
                Dcopy["star"] = FightMission.GetResult();
                // Award numbers are joined with commas; an absent list sends an empty string.
                Dcopy["awards"] = GameInfo.awardsNum != null ? GameInfo.awardsNum.ToArray().ToString<string>(",") : string.Empty;
                Dcopy["win"] = win ? 1 : 0;
                string api = "Copy.endFight";
                // Activity copies use a separate endpoint with the same payload.
                if (copyVo.isAct) api = "CopyActivity.endFight";
                addRoleData(Dcopy);
                SocketController.api(api, Dcopy, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isMaid)
            {
                FightStartMaid _fightStart = GameInfo.fightSType.fightStartMaid;
                JsonData Dmaid = new JsonData();
                // Only the first enemy's uid identifies the opponent, so the start data must hold
                // at least one enemy.
                Dmaid["ouid"] = _fightStart.enemy[0].uid;
                Dmaid["num"] = _fightStart.outNum;
                Dmaid["result"] = win ? 1 : 0;
                addRoleData(Dmaid);
                SocketController.api("Maid.MaidFightEnd", Dmaid, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isLadder)
            {
                FightStartLadder _fightStart = GameInfo.fightSType.fightStartLadder;
                JsonData JLadder = new JsonData();
                JLadder["puid"] = _fightStart.enemy[0].uid;
                JLadder["star"] = FightMission.GetResult();
                JLadder["isWin"] = win ? 1 : 0;
                addRoleData(JLadder);
                SocketController.api("Ladder.fightEnd", JLadder, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isMine)
            {
                FightStartMine _fightStart = GameInfo.fightSType.fightStartMine;
                JsonData JMine = new JsonData();
                JMine["copyID"] = _fightStart.copyID;
                JMine["index"] = _fightStart.index;
                JMine["isWin"] = win ? 1 : 0;
                addRoleData(JMine);
                SocketController.api("CopyActivityDig.endFight", JMine, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isBay)
            {
                FightStartBay _fightStart = GameInfo.fightSType.fightStartBay;
                JsonData JBay = new JsonData();
                JBay["result"] = win ? 1 : 0;
                JBay["id"] = _fightStart.chestID;
                addRoleData(JBay);
                SocketController.api("Chest.OpenBox", JBay, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isTower)
            {
                // Tower end processing runs here before fightEndVo is read, so the hp and ride
                // state below reflect it.
                FightTypeTower.FightEnd();
                FightStartTower _fightStartTower = GameInfo.fightSType.fightStartTower;
                JsonData JTower = new JsonData();
                // Uses GameInfo.isWin rather than the win argument; ViewResult passes that same
                // value in.
                JTower["isWin"] = GameInfo.isWin;
                JTower["towerid"] = _fightStartTower.towerid;
                JTower["fightPro"] = FightTypeTower.Data2Db(GameInfo.isWin);
                // Up to four own roles are sent as pid1..pid4, with hp as blood1..blood4. With two
                // roles, only pid1, blood1, pid2 and blood2 appear.
                if (FightTypeTower.fightEndVo.mine.Count > 0)
                {
                    JTower["pid1"] = FightTypeTower.fightEndVo.mine[0].pid;
                    JTower["blood1"] = (double)FightTypeTower.fightEndVo.mine[0].hp;
                }
                if (FightTypeTower.fightEndVo.mine.Count > 1)
                {
                    JTower["pid2"] = FightTypeTower.fightEndVo.mine[1].pid;
                    JTower["blood2"] = (double)FightTypeTower.fightEndVo.mine[1].hp;
                }
                if (FightTypeTower.fightEndVo.mine.Count > 2)
                {
                    JTower["pid3"] = FightTypeTower.fightEndVo.mine[2].pid;
                    JTower["blood3"] = (double)FightTypeTower.fightEndVo.mine[2].hp;
                }
                if (FightTypeTower.fightEndVo.mine.Count > 3)
                {
                    JTower["pid4"] = FightTypeTower.fightEndVo.mine[3].pid;
                    JTower["blood4"] = (double)FightTypeTower.fightEndVo.mine[3].hp;
                }
                // rideid is added only while the ride skill state is NotOver and a ride id is set.
                if (FightTypeTower.fightEndVo.rideSkillState == TowerEndRideSkillState.NotOver && GameInfo.rideUIId != 0)
                {
                    JTower["rideid"] = GameInfo.rideUIId;
                }
                addRoleData(JTower);
                SocketController.api("Tower.EndFight", JTower, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isBossGuild)
            {
                JsonData JTower = new JsonData();
                JTower["num"] = FightTypeBoss.I.point;
                // Highest atkMax across listRole, truncated to int; an empty list sends 0. For
                // atkMax values 120.7 and 98, the result is 120.
                int atkMax = 0;
                foreach (var item in GameInfo.listRole)
                {
                    atkMax = Mathf.Max((int)item.atkMax, atkMax);
                }
                JTower["atkMax"] = atkMax;
                addRoleData(JTower);
                SocketController.api("GuildBoss.fightEnd", JTower, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isBossWorld || GameInfo.fightSType.isBossWorldHelp)
            {
                JsonData jsonData = new JsonData();
                FightStartBossWorld fightStartBossWorld;
                // World boss fights and helper fights share one payload; only the source of uid
                // and fid differs.
                if (GameInfo.fightSType.isBossWorld)
                {
                    fightStartBossWorld = GameInfo.fightSType.fightStartBossWorld;
                }
                else
                {
                    fightStartBossWorld = GameInfo.fightSType.fightStartBossWorldHelp;
                }

                jsonData["uid"] = fightStartBossWorld.uid;
                jsonData["fid"] = fightStartBossWorld.fid;
                jsonData["hurt"] = FightTypeBoss.I.point;
                addRoleData(jsonData);
                SocketController.api("WorldBoss.endfight", jsonData, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isMonster)
            {
                FightStartMonster fightStartMonster = GameInfo.fightSType.fightStartMonster;
                JsonData JsonData = new JsonData();
                JsonData["cid"] = fightStartMonster.cid;
                JsonData["result"] = win ? 1 : 0;
                addRoleData(JsonData);
                SocketController.api("Monster.endFight", JsonData, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
            else if (GameInfo.fightSType.isGuild)
            {
                FightStartGuild fightStartGuild = GameInfo.fightSType.fightStartGuild;
                JsonData JsonData = new JsonData();
                JsonData["win"] = win ? 1 : 0;
                JsonData["id"] = fightStartGuild.id;
                JsonData["enemyid"] = fightStartGuild.enemyid;
                // wft is always sent as 0 from here.
                JsonData["wft"] = 0;
                JsonData["blood"] = FightTypeGuild.fightEndVo.teamHp;
                addRoleData(JsonData);
                SocketController.api("GuildFight.endFight", JsonData, (data2) =>
                {
                    afterApi(data2);
                }, true);
            }
        }, true);
    }

    /// <summary>
    /// 显示结算界面，并在服务器返回后刷新结算数据
    /// </summary>
    private void ViewResult()
    {
        // Pet exp and account level are read before the request, so the exp figures can compare
        // values from before and after the fight.
        User_pet userPet = DataPort.pet.GetUserPetPID(DataPort.user.data.roleId);
        int lastExp = userPet.exp;
        int lv = DataPort.user.data.lv;
        fightUI.CleanUI();
        BaseISingleton<InGameManager>.I.ViewUIPanel(true);
        // A placeholder result of the matching type is shown at once with only the win flag, and
        // the panel is created here (isInit true). Any other winResultVo value creates no panel.
        switch (GameInfo.fightSType.fightStartType.winResultVo)
        {
            case FightResultWinType.Common:
                FightEndCommonVo initCommonVo = new FightEndCommonVo();
                initCommonVo.win = GameInfo.isWin;
                ViewResult(initCommonVo, fightUI.transform, true);
                break;
            case FightResultWinType.Ladder:
                FightEndLadderVo initLadderVo = new FightEndLadderVo();
                initLadderVo.win = GameInfo.isWin;
                ViewResult(initLadderVo, fightUI.transform, true);
                break;
            case FightResultWinType.BossGuild:
                FightEndBossGuildVo initBossGuildVo = new FightEndBossGuildVo();
                initBossGuildVo.win = GameInfo.isWin;
                ViewResult(initBossGuildVo, fightUI.transform, true);
                break;
            case FightResultWinType.BossWorldHelp:
                FightEndBossWorldHelpVo initBossWorldHelpVo = new FightEndBossWorldHelpVo();
                initBossWorldHelpVo.win = GameInfo.isWin;
                ViewResult(initBossWorldHelpVo, fightUI.transform, true);
                break;
        }

        // The server reply builds a full result of the same type and passes it to Reset on the
        // existing panel.
        FightEndApi(GameInfo.isWin, (data) =>
        {
            FightTeachManager.OnTarget(FightTeachType.End, null, true);
            if (BaseISingleton<BossInfo>.IsValid())
            {
                BaseISingleton<BossInfo>.I.SetView(false);
            }

            // Starts as a plain FightEndVo; in the Common case a loss leaves it that way, so Reset
            // receives only the win flag.
            FightEndVo endVo = new FightEndVo();
            switch (GameInfo.fightSType.fightStartType.winResultVo)
            {
                case FightResultWinType.Common:
                    FightEndCommonVo commonVo = new FightEndCommonVo();
                    if (GameInfo.isWin)
                    {
                        Tip_TeamLvUp.CheckOldLvUp(null);
                        if (GameInfo.fightSType.isCopy)
                        {
                            FightStartCommon copyVo = GameInfo.fightSType.fightStartCommon;
                            // tipSkillNum is raised for a non-activity copy that had an unpassed
                            // mission before the fight, when the stored copy is type 1 and its
                            // starMissionStatus no longer contains '0'.
                            if (!copyVo.isAct && copyVo.lastPassMission.Contains(false))
                            {
                                User_copy userCopy = DataPort.copy.GetCopyBuyID(copyVo.id);
                                if (userCopy != null && userCopy.baseData.type == 1 && !StringExtensions.Contains<string>(userCopy.starMissionStatus, "0"))
                                {
                                    commonVo.tipSkillNum = true;
                                }
                            }
                        }

                        string[] awardArr = new string[0];
                        // addWards is preferred over addAwards; if neither key exists, the award
                        // list stays empty.
                        if (((IDictionary)data).Contains("addWards"))
                        {
                            awardArr = data["addWards"].ToString().ToArray(',', true, true);
                        }
                        else if (((IDictionary)data).Contains("addAwards"))
                        {
                            awardArr = data["addAwards"].ToString().ToArray(',', true, true);
                        }

                        List<string> awardList = new List<string>();
                        // Entries containing 'exp' are taken out, and their number after ':'
                        // becomes expGet; the rest are rejoined with commas. For 'item:3,exp:50',
                        // awards becomes 'item:3' and expGet becomes 50.
                        foreach (string award in awardArr)
                        {
                            if (!award.Contains("exp"))
                            {
                                awardList.Add(award);
                            }
                            else
                            {
                                string[] expArr = award.ToArray(':', true, true);
                                commonVo.expGet = int.Parse(expArr[1]);
                            }
                        }
                        commonVo.star = FightMission.GetResultNum();
                        commonVo.awards = awardList.ToArray().ToString<string>(",");

                        // Both sums add the exp2 value of a base_exp row: the pre-fight level's
                        // row for lastExpSum, the current level's row for curExpSum. With lastExp
                        // 30 and exp2 500 at the old level, lastExpSum is 530.
                        Base_exp baseExp = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + lv, string.Empty);
                        commonVo.lastExpSum = lastExp + baseExp.exp2;
                        User_pet curPet = DataPort.pet.GetUserPetPID(DataPort.user.data.roleId);
                        baseExp = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + DataPort.user.data.lv, string.Empty);
                        commonVo.curExpSum = curPet.exp + baseExp.exp2;
                        endVo = commonVo;
                        // AddExp runs on roles only for a Common win, and after RoleShow has
                        // already dropped backup roles from the alive list.
                        ExpShow();
                    }
                    break;
                case FightResultWinType.Ladder:
                    FightEndLadderVo ladderVo = new FightEndLadderVo();
                    if (GameInfo.isWin && ((IDictionary)data).Contains("data"))
                    {
                        // The reply's data field is a comma list. Index 1 is the current rank; the
                        // best rank sits at index 5 when the string contains 'spar', and at index
                        // 4 otherwise.
                        string ladderStr = (string)data["data"];
                        string[] ladderArr = ladderStr.Split(',');
                        if (ladderStr.IndexOf("spar") != -1)
                        {
                            ladderVo.bestRank = System.Convert.ToInt32(ladderArr[5]);
                        }
                        else
                        {
                            ladderVo.bestRank = System.Convert.ToInt32(ladderArr[4]);
                        }
                        ladderVo.curRank = System.Convert.ToInt32(ladderArr[1]);

                        if (((IDictionary)data).Contains("addWards"))
                        {
                            string wardsStr = (string)data["addWards"];
                            string[] wardsArr = wardsStr.ToArray(',', true, true);
                            // spar entries add to spar and badge entries add to honor; other award
                            // types are ignored, and repeated types are summed.
                            foreach (string ward in wardsArr)
                            {
                                string[] wardPair = ward.ToArray(':', true, true);
                                string wardType = wardPair[0];
                                int wardNum = System.Convert.ToInt32(wardPair[1]);
                                if (wardType == "spar")
                                {
                                    ladderVo.spar += wardNum;
                                }
                                else if (wardType == "badge")
                                {
                                    ladderVo.honor += wardNum;
                                }
                            }
                        }

                        // Unlike the Common case, both sums use the pre-fight level's exp2, and
                        // the current figure comes from the user's exp rather than the pet's.
                        Base_exp ladderExp = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + lv, string.Empty);
                        ladderVo.lastExpSum = lastExp + ladderExp.exp2;
                        ladderVo.curExpSum = DataPort.user.data.exp + ladderExp.exp2;
                        ladderVo.star = FightMission.GetResultNum();
                    }
                    endVo = ladderVo;
                    break;
                case FightResultWinType.BossGuild:
                    FightEndBossGuildVo bossGuildVo = new FightEndBossGuildVo();
                    // Guild boss fights take the stored count and the rank from the reply; world
                    // boss fights take both from the stored rank data. Other fight types leave
                    // both at their defaults.
                    if (GameInfo.fightSType.isBossGuild)
                    {
                        bossGuildVo.curPoint = DataPort.guild.userGuildBoss.count;
                        bossGuildVo.curRank = (int)data["rank"];
                    }
                    else if (GameInfo.fightSType.isBossWorld)
                    {
                        bossGuildVo.curPoint = DataPort.worldBoss.userWorldBossRank.total;
                        bossGuildVo.curRank = DataPort.worldBoss.userWorldBossRank.rankNum;
                    }
                    // Any exception from reading kickout is swallowed, which leaves kickout false.
                    try
                    {
                        if (((IDictionary)data).Contains("kickout") && (bool)data["kickout"])
                        {
                            bossGuildVo.kickout = true;
                        }
                    }
                    catch
                    {
                    }
                    endVo = bossGuildVo;
                    break;
                case FightResultWinType.BossWorldHelp:
                    FightEndBossWorldHelpVo bossWorldHelpVo = new FightEndBossWorldHelpVo();
                    // Shows the local damage points and the raw addWards string without parsing
                    // it.
                    bossWorldHelpVo.curPoint = FightTypeBoss.I.point.ToString();
                    if (((IDictionary)data).Contains("addWards"))
                    {
                        bossWorldHelpVo.awards = data["addWards"].ToString();
                    }
                    endVo = bossWorldHelpVo;
                    break;
            }
            // Set after the switch, so every result type, including the plain FightEndVo, carries
            // the win flag.
            endVo.win = GameInfo.isWin;
            ViewResult(endVo, fightUI.transform, false);
        });
    }

    /// <summary>
    /// 创建或刷新结算界面
    /// </summary>
    private void ViewResult(FightEndVo _vo, Transform parent, bool isInit)
    {
        // With isInit, a new child named FightResult is created and a panel is chosen by the exact
        // runtime type of _vo; otherwise the stored panel is reset with the new data.
        if (isInit)
        {
            GameObject resultObj = new GameObject("FightResult");
            resultObj.transform.SetParent(parent, false);
            // Anchors from 0 to 1 with zero offsets stretch the panel over the whole parent.
            RectTransform rect = resultObj.AddComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMax = Vector2.zero;
            rect.offsetMin = Vector2.zero;

            // Types are compared exactly, so a subclass of these results matches none of the
            // branches. Tower fights use their own panel for the Common result.
            if (_vo.GetType() == typeof(FightEndCommonVo))
            {
                if (GameInfo.fightSType.isTower)
                {
                    frBase = resultObj.AddComponent<FightResultTower>();
                }
                else
                {
                    frBase = resultObj.AddComponent<FightResultCommon>();
                }
            }
            else if (_vo.GetType() == typeof(FightEndLadderVo))
            {
                frBase = resultObj.AddComponent<FightResultLadder>();
            }
            else if (_vo.GetType() == typeof(FightEndBossGuildVo))
            {
                frBase = resultObj.AddComponent<FightResultBossGuild>();
            }
            else if (_vo.GetType() == typeof(FightEndBossWorldHelpVo))
            {
                frBase = resultObj.AddComponent<FightResultBossWorldHelp>();
            }
            else
            {
                Debug.LogError("FightEndVo error");
            }

            if (frBase != null)
            {
                frBase.Init(_vo);
            }
        }
        else if (frBase != null)
        {
            // Reset runs only when a panel exists; otherwise the refreshed data is dropped.
            frBase.Reset(_vo);
        }
    }

    #region //战斗结果界面
    /// <summary>
    /// Fetched through InGameManager on every access, so it follows the current fight entrance.
    /// </summary>
    FightUI fightUI
    {
        get
        {
            return BaseISingleton<InGameManager>.I.fightEntrance.fightUI;
        }
    }

    CameraManager cameraManager
    {
        get
        {
            return BaseISingleton<InGameManager>.I.fightEntrance.cameraManager;
        }
    }

    /// <summary>
    /// Static main player reference from FightEntrance; callers test it with Unity's bool check
    /// before use.
    /// </summary>
    RoleBase mainPlayer
    {
        get
        {
            return FightEntrance.MainPlayer;
        }
    }
    #endregion

    #region //状态控制

    protected override void Awake()
    {
        base.Awake();


    }

    /// <summary>
    /// Clears waitToNextFight so a new fight starts without the next-wave flag.
    /// </summary>
    public void InitData()
    {
        waitToNextFight = false;
    }

    /// <summary>
    ///  战斗结束接口，调取战斗结束方法
    /// </summary>
    /// <param name="win">true战斗胜利，false战斗失败</param>
    public void FightEnd(bool win, RoleBase r = null, bool passNextFight = false)
    {
        //如果已经FightEnd了，不再执行后续逻辑和表现
        if (GameInfo.isFightEnd) return;

        // Boss fights always end as a win, whatever value of win was passed.
        if (GameInfo.fightSType.isBossGuild || GameInfo.fightSType.isBossWorld || GameInfo.fightSType.isBossWorldHelp)
        {
            win = true;
        }

        GameInfo.isWin = win;
        FightPause.Resume();

        // A won fight with a further wave goes to FightNext instead of the result; passNextFight
        // forces the result even then.
        if (GameInfo.isHaveNextFight && win && !passNextFight)
        {
            StartCoroutine(FightNext());
            return;
        }
        if (GameInfo.fightSType.isTower)
        {
            FightTypeTower.FightEnd();
        }

        if (GameInfo.fightSType.isGuild)
        {
            FightTypeGuild.FightEnd();
        }

        FightMission.OnFightEnd(win);
        // Stops pending coroutines and Invoke calls, including an earlier FightNext or
        // AppearWhiteBg, so only this ending proceeds.
        StopAllCoroutines();
        CancelInvoke();
        if (win && !GameInfo.fightSType.isPvp && lastDieRole != null)
        {
            cameraManager.SetCamera(CameraType.DieStart, lastDieRole);
        }

        SlowScene();

        // A win waits 4 seconds before the white background starts; a loss schedules it with no
        // delay.
        Invoke("AppearWhiteBg", GameInfo.isWin ? 4 : 0);

        //长按后放音效
        if (mainPlayer)
            (mainPlayer as MainRole).LongPressSound();

    }

    /// <summary>
    /// Cancels any running fixed-mirror effect, then starts a new one with TIME_SLOW_SCENE whose
    /// completion callback resets it again.
    /// </summary>
    private void SlowScene()
    {
        BaseISingleton<FixedMirrorManager>.I.ResetFixedMirror();
        BaseISingleton<FixedMirrorManager>.I.FixedMirror(null, null, 1, 0.3f, TIME_SLOW_SCENE, true, DelayedActionType.None, () =>
        {
            BaseISingleton<FixedMirrorManager>.I.ResetFixedMirror();//解除慢镜头
        });
    }

    /// <summary>
    /// Ends the fight as a loss when the player leaves. outOption marks the quit so the report does
    /// not count a real loss, and the slowdown, camera move and white background are skipped by
    /// calling AppearResult(false) directly.
    /// </summary>
    public void FightEndOut()
    {
        if (GameInfo.isFightEnd) return;
        outOption = true;
        GameInfo.isWin = false;
        FightPause.Resume();
        FightMission.OnFightEnd(GameInfo.isWin);

        StopAllCoroutines();
        CancelInvoke();

        AppearResult(false);


        //长按后放音效
        if (mainPlayer)
            (mainPlayer as MainRole).LongPressSound();

        GameInfo.GameEndData();
    }

    #endregion

    /// <summary>
    /// Waits each frame until the main player is past one unit short of the scene's right edge. It
    /// then shows the scene-over tip, waits for the tip to end plus one more frame, and calls
    /// ReFightNext.
    /// </summary>
    IEnumerator FightNext()
    {
        OnWinForNextFight();
        while (true)//等待镜头跑到边缘
        {
            bool next = false;
            next = mainPlayer.m_transform.position.x > cameraManager.rightXScene - 1;

            if (!next)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        BaseISingleton<FightWaveTip>.I.View(new WaveTipVo_sceneOver(true), null);

        while (!BaseISingleton<FightWaveTip>.I.isEnd)
        {
            yield return null;
        }

        yield return null;

        GameInfo.ReFightNext();
    }

    /// <summary>
    /// Sets the wait flag, pauses fight time, shows the go tip and closes out the finished wave.
    /// </summary>
    void OnWinForNextFight()
    {
        waitToNextFight = true;
        //滑动触屏有了这句也定了
        FightPause.PauseFightTime(true);
        BaseISingleton<FightWaveTip>.I.View(new WaveTipVo_go(), null);
        FightTypeFights.OnEndOnceFight();
    }

    /// <summary>
    /// Fades in the white background. When the fade finishes, the result appears unless
    /// JudgeArtifactMovie returns true, in which case AppearResult is not called from here.
    /// </summary>
    void AppearWhiteBg()
    {
        fightUI.AppearEndBg(true, TIME_WHITE_BG, () =>
        {
            if (!ArtifactMovie.JudgeArtifactMovie(GameInfo.isWin))
            {
                AppearResult();
            }
        });
    }

    /// <summary>
    /// Moves the game into the result phase: effects and enemies are cleared, own roles are placed,
    /// the camera switches, and ViewResult starts the panel and the server report. Any exception is
    /// reported with its stack trace and swallowed, so the steps after the failing one are skipped.
    /// </summary>
    public void AppearResult(bool disappearWhiteBg = true)
    {
        try
        {
            GameInfo.curProcessType = FightProcessType.Result;

            //处理清除特效
            BaseISingleton<EffectManager>.I.DeactivateAllEffectsForVictory();
            CleanEnemy();
            GameInfo.GameEndData();
            RoleShow(GameInfo.isWin);
            cameraManager.SetCamera(CameraType.FightResult);

            if (BoarUIRoad.roarIU)
            {
                BoarUIRoad.roarIU.delete();
            }

            //击杀野猪后误死亡会停止镜头移动，白色背景移动脚本不中止导致存留
            if (disappearWhiteBg)
            {
                fightUI.AppearEndBg(false, TIME_WHITE_BG, null);
            }

            // The IsText path closes the battle and loads the Test scene, returning before any
            // result panel or server report.
            if (GameInfo.IsText)
            {
                fightUI.CleanUI();
                GameInfo.CloseBattleScene(true);
                Application.LoadLevel("Test");
                return;
            }

            ViewResult();

        }
        catch (System.Exception e)
        {
            Server.SocketServer.ReportErr(e.StackTrace);
        }
    }

    /// <summary>
    /// 清除敌兵，等执行下一步镜头特写
    /// </summary>
    void CleanEnemy()
    {
        // The count is read once before the loop. Each live role is removed from the scene and as
        // an enemy, and the list is cleared afterwards.
        for (int i = 0, max = GameInfo.OpponentStageObjects.RoleList.Count; i < max; i++)
        {
            RoleBase r = GameInfo.OpponentStageObjects.RoleList[i];
            if (r)
            {
                r.remove();
                r.removeEnemy();
            }
        }
        GameInfo.OpponentStageObjects.Clear();
    }

    /// <summary>
    /// 胜利失败后角色动画播放，模型展示
    /// </summary>
    /// <param name="win"></param>
    void RoleShow(bool win)
    {
        // _t is the spacing between roles, _m is the offset of the first slot, and _i is the slot
        // counter shared by the alive and dead loops.
        float _m = 0f;
        float _t = 2.2f;
        float _i = 0;

        #region MyRegion 标记全体召唤物
        // Summons are moved far left to x -1000. Backup roles are removed and invalidated, and i
        // and m step back so the role that now sits at this index is not skipped.
        for (int i = 0, m = GameInfo.SelfSideStageObjects.RoleList.Count; i < m; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            if (role.Data.isCall)
            {
                role.m_transform.position = new Vector3(-1000, role.m_transform.position.y, role.m_transform.position.z);
            }
            else if (role.Data.isBackUp)
            {
                // 删除后备角色
                GameInfo.SelfSideStageObjects.Remove(role);
                role.Invalid(true);
                i--; m--;
                continue;
            }
            #endregion
        }
        // In a change-play fight, the dead list is emptied and the alive list is replaced with the
        // change-play roles before placement.
        if (GameInfo.fightSType.isChangePlay)
        {
            GameInfo.listRoleDie.Clear();
            GameInfo.SelfSideStageObjects.RoleList.Clear();
            GameInfo.SelfSideStageObjects.RoleList.AddRange(FightChangePlay.I.listRole);
        }
        // When the alive and dead counts add up to an even number, the first slot starts at _m =
        // 1.1 so the row stays centred.
        if ((GameInfo.SelfSideStageObjects.RoleList.Count + GameInfo.listRoleDie.Count) % 2 == 0)
        {
            _m = _t / 2;
        }

        #region MyRegion 必须执行FightEnd的角色
        for (int i = 0, m = GameInfo.SelfSideStageObjects.RoleList.Count; i < m; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            if (role.Data.isCall || role.Data.isBackUp)
            {
                continue;
            }
            role.FightEnd();
            role.SetStatusNow(win ? FightRoleState.Win : FightRoleState.Lose, 0);
            // Slots alternate around the centre: x = _m + 2.2 * floor((_i+1)/2) * (-1)^_i. With _m
            // 0 this gives 0, -2.2, 2.2, -4.4, 4.4; with _m 1.1 it gives 1.1, -1.1, 3.3, -3.3.
            role.m_transform.position = new Vector3(_m + _t * (int)((_i + 1) / 2) * Mathf.Pow(-1, _i), 0, role.m_transform.position.z);
            _i++;
        }

        // Dead roles continue the same slot sequence after the alive ones and are also shown in
        // the win or lose state.
        for (int i = 0, m = GameInfo.listRoleDie.Count; i < m; i++)
        {
            RoleBase role = GameInfo.listRoleDie[i];
            if (role.Data.isCall || role.Data.isBackUp)
            {
                continue;
            }
            role.FightEnd();
            role.SetStatusNow(win ? FightRoleState.Win : FightRoleState.Lose, 0);
            role.m_transform.position = new Vector3(_m + _t * (int)((_i + 1) / 2) * Mathf.Pow(-1, _i), 0, role.m_transform.position.z);
            _i++;
        }
        #endregion


        // Roles swapped during the fight are restored by RecoveryChangeRole after the placement
        // above.
        if (FightChangeManage.listBeforeChange.Count > 0)
        {
            StartCoroutine(RecoveryChangeRole());
        }
    }

    /// <summary>
    /// Waits one second, plays the change effect, then waits another second. Each role whose
    /// GameObject hash is a key of listBeforeChange is invalidated and replaced by its mapped role,
    /// which takes the same spot and state: Lose stays Lose, any other state becomes Win, and a Win
    /// also grants exp. A null mapping is skipped.
    /// </summary>
    IEnumerator RecoveryChangeRole()
    {
        yield return new WaitForSeconds(1);
        // 显示换位特效
        FightChangeManage.ShowChangeEff(false);
        yield return new WaitForSeconds(1);

        for (int i = 0, max = GameInfo.SelfSideStageObjects.RoleList.Count; i < max; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            if (FightChangeManage.listBeforeChange.ContainsKey(role.gameObject.GetHashCode()))
            {
                role.Invalid(true);
                string stuts_ = (role.curretStuts == FightRoleState.Lose) ? FightRoleState.Lose : FightRoleState.Win;
                Vector3 _pos = role.m_transform.position;
                role = FightChangeManage.listBeforeChange[role.gameObject.GetHashCode()];
                if (role == null)
                    continue;

                role.FightEnd();
                role.SetStatusNow(stuts_, 0);
                role.m_transform.position = _pos;
                if (stuts_ == FightRoleState.Win)
                    role.AddExp();
            }
        }
        // The same restore is applied to roles in the dead list.
        for (int i = 0, max = GameInfo.listRoleDie.Count; i < max; i++)
        {
            RoleBase role = GameInfo.listRoleDie[i];
            if (FightChangeManage.listBeforeChange.ContainsKey(role.gameObject.GetHashCode()))
            {
                role.Invalid(true);
                string stuts_ = (role.curretStuts == FightRoleState.Lose) ? FightRoleState.Lose : FightRoleState.Win;
                Vector3 _pos = role.m_transform.position;
                role = FightChangeManage.listBeforeChange[role.gameObject.GetHashCode()];
                if (role == null)
                    continue;

                role.FightEnd();
                role.SetStatusNow(stuts_, 0);
                role.m_transform.position = _pos;
                if (stuts_ == FightRoleState.Win)
                    role.AddExp();
            }
        }
    }

    // 玩家加经验
    void ExpShow()
    {
        // Every non-summon role in the alive and dead lists gets AddExp.
        for (int i = 0, m = GameInfo.SelfSideStageObjects.RoleList.Count; i < m; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            if (role.Data.isCall)
            {
                continue;
            }
            role.AddExp();
        }
		for (int i = 0, m = GameInfo.listRoleDie.Count; i < m; i++)
        {
			RoleBase role = GameInfo.listRoleDie[i];
            if (role.Data.isCall)
            {
                continue;
            }
            role.AddExp();
        }
    }


    /// <summary>
    /// Stops coroutines such as FightNext or RecoveryChangeRole before the singleton base is torn
    /// down.
    /// </summary>
    protected override void OnDestroy()
    {
        StopAllCoroutines();
        base.OnDestroy();
    }
}
