/*
 * Gates main-screen function buttons by player level, VIP level or mission progress, using rows of
 * the base_openfunc table cached in a static list shared by every instance. Start picks the row
 * that matches both serialized icon types. If none matches, the component switches itself off.
 * Otherwise it subscribes to user and mission changes and calls change, which greys, hides or
 * disables a locked button and adds a lock overlay, or restores the button and switches the
 * component off once the condition is met. The static IsOpen overloads answer the same question by
 * button type or by view name for other code, and OnPointerDown shows a tip naming the unmet
 * condition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 主界面功能开启的入口
/// </summary>
public class OpenFunc : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// 大图标类型
    /// </summary>
    [SerializeField]
    BtnFuncCellType btnType;
    /// <summary>
    /// 小图标类型
    /// </summary>
    [SerializeField]
    BtnFuncIcoType enterType;
    /// <summary>
    /// 按钮基本数据           
    /// </summary>
    Base_openFunc data;
    /// <summary>
    /// Taken from this object or, failing that, from its children; it may stay null, so every use
    /// is null-checked.
    /// </summary>
    Button btn;
    /// <summary>
    /// Animator on the found button; it is switched off while the function is locked and back on
    /// when it opens.
    /// </summary>
    Animator btnAnim;
    /// <summary>
    /// 是否被设置成了置灰状态
    /// </summary>
    bool isGrey;
    /// <summary>
    /// 是否被设置成了锁着状态
    /// </summary>
    bool isSetting;
    /// <summary>
    /// 记录该按钮是否开启 <0=没有记录，需要计算，1=开启，0=没有开启>
    /// </summary>
    int _isOpen = -1;
    /// <summary>
    /// 锁定的资源
    /// </summary>
    GameObject imgLockRES;
    /// <summary>
    /// Overlay instance made by addLockIco from the loaded prefab; it is destroyed when the
    /// function opens or this object is destroyed.
    /// </summary>
    OpenFuncLock imgLock;

    /// <summary>
    /// Start is the only place these two values choose the table row, so calling this later does
    /// not change data; isOpen still reads btnType lazily.
    /// </summary>
    public void setBtnType(BtnFuncCellType _btnType, BtnFuncIcoType _enterType)
    {
        this.btnType = _btnType;
        this.enterType = _enterType;
    }

    /// <summary>
    /// The first read of baseList queries every base_openfunc row ordered by id and keeps it for
    /// all later calls, so id order decides which row wins when several share a typeID.
    /// </summary>
    static List<Base_openFunc> _baseList;
    public static List<Base_openFunc> baseList
    {
        get {
            if (_baseList != null) return _baseList;
            _baseList = Singleton.Instance.DBH.SelectDB<Base_openFunc>("base_openfunc", "1 ORDER BY id");
            return _baseList;
        }
    }

    // Use this for initialization
    void Start()
    {
        //不同类型按钮基础数据的获取
        for (int i = 0; i < baseList.Count; i++)
        {
            // Both typeID and enterType must match; the first such row in id order is used.
            if (baseList[i].typeID == (int)btnType && baseList[i].enterType == (int)enterType)
            {
                data = baseList[i];
                break;
            }
        }

        // With no configured row the button is left as the scene set it, and no change events are
        // subscribed.
        if (data == null)
        {
            ToEnabled();
            return;
        }
        else
        {
            btn = this.gameObject.GetComponent<Button>();
            if (btn == null) btn = this.gameObject.GetComponentInChildren<Button>();
            if (btn) btnAnim = btn.GetComponent<Animator>();

            // change is subscribed before the first direct call, so later user or mission updates
            // re-run the same evaluation; the null argument marks a call that did not come from a
            // user update.
            DataPort.user.onValueChanged += change;
            DataPort.mission.onValueChanged += changeMis;
            change(null);
        }
    }
    /// <summary>
    /// Any mission update re-runs the full check with a null user, so for type 2701 each one can
    /// send the NoticeAct init request again once the level is reached.
    /// </summary>
    void changeMis(User_mission user_mission)
    {
        change(null);
    }

    void change(User _obj)
    {
        // Type 2701 stays hidden while the notice activity is closed; on a non-user call with the
        // level reached, the server is asked to init it, and the callback shows the object again
        // if the activity then reports open.
        if (data.typeID == 2701 && NoticeAct_Controller.IsOpen_NoticeAct() == false)
        {
            if(_obj == null && data.lv <= DataPort.user.data.lv)
            {
                SocketController.api("NoticeAct.initNoticeAct", null, (LitJson.JsonData p) =>
                {
                    if (NoticeAct_Controller.IsOpen_NoticeAct())
                    {
                        this.gameObject.SetActive(true);
                    }
                }
                , true);
            }
            // Hiding happens at once, before the request's callback can run, so the button only
            // reappears through that callback.
            this.gameObject.SetActive(false);
            return;
        }

        // Type 1501 is hidden when the account's CreateDay passes newActivDays, when there are no
        // activities, or when every activity has ended; e.g. CreateDay 8 with newActivDays 7 hides
        // it.
        if (data.typeID == 1501)
        {
            bool isClose = false;
            if (DataPort.user.data.CreateDay > DataPort.activity.newActivDays || DataPort.activity.baseActivList.Count == 0)
            {
                isClose = true;
            }
            else
            {
                Base_activity baseActiv = DataPort.activity.baseActivList.Find(p => p.IsEnd == false);
                if (baseActiv == null) { 
                    isClose = true;
                }
            }

            if (isClose) { 
                this.gameObject.SetActive(false);
                return;
            }
        }

        // For openType 1 the button is locked only if the level is too low and either there is no
        // VIP rule or VIP is also too low; e.g. lv 30 needed, user 25, vipLv 3, user VIP 4 means
        // unlocked. Other open types defer to the mission check with mid.
        if ((data.openType == 1 && data.lv > DataPort.user.data.lv && data.vipLv == 0)
            || (data.openType == 1 && data.lv > DataPort.user.data.lv && data.vipLv > DataPort.user.data.vip)
            || (data.openType != 1 && !DataPort.user.IsMissionOpenFun(data.openType, data.mid)))
        {
            // Records that this button was put into a locked state, so the open branch knows to
            // undo it.
            isSetting = true;
            // beforState 2 greys and disables, 3 hides the object, and any other value disables
            // without greying.
            if (data.beforState == 2)
            {
                if (btnAnim) btnAnim.enabled = false;
                if (btn) btn.enabled = false;
                isGrey = true;
                if (this.data.enterType == 1 && //第一排不要加字符图片灰（头表情估计有300多个啊，需要Dic管理）并且一排没有一下的按钮不要做背景灰（美术的想法）
                    (this.data.typeID == 1709 ||
                    this.data.typeID == 1703 ||
                    this.data.typeID == 1702 ||
                    this.data.typeID == 1708 ||
                    this.data.typeID == 1705 ||
                    this.data.typeID == 1707 ||
                    this.data.typeID == 1704 ||
                    this.data.typeID == 1706 ||
                    this.data.typeID == 3101 ||
                    this.data.typeID == 30028))//头表情
                    Func.SetGrey(this.gameObject, true, true, false);
                else
                    Func.SetGrey(this.gameObject, true, true, true);
            }
            else if (data.beforState == 3)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                if (btnAnim) btnAnim.enabled = false;
                if (btn) btn.enabled = false;
                isGrey = false;
            }

            // The lock overlay is requested in every locked state, including when the object was
            // just hidden.
            addLockIco();
        }
        else
        {
            // Only a button that was locked earlier needs restoring; one that opened on its first
            // check is left untouched.
            if (isSetting)
            {
                if (data.beforState == 3)
                {
                    this.gameObject.SetActive(true);
                }
                if (btnAnim) btnAnim.enabled = true;
                if (btn) btn.enabled = true;
                if (isGrey) Func.SetGrey(this.gameObject, false);
            }
            // Once open, the overlay is removed and ToEnabled switches this component off and
            // drops the user subscription; the mission subscription stays until OnDestroy.
            if (imgLock != null) GameObject.Destroy(imgLock.gameObject);
            ToEnabled();
        }
    }

    /// <summary>
    /// 该功能是否开启
    /// </summary>
    /// <returns>True:开启 False:没有</returns>
    public bool isOpen()
    {
        // The first answer is cached in _isOpen, so later level or mission changes do not alter
        // what this returns; it checks by btnType only, ignoring enterType.
        if (_isOpen == -1) _isOpen = IsOpen(btnType) ? 1 : 0;
        return _isOpen == 1 ? true : false;
    }

    /// <summary>
    /// 返回功能是否开启
    /// </summary>
    /// <param name="_btnType"></param>
    /// <returns>True:开启，False:没有开启、或者配置的不正确</returns>
    public static bool IsOpen(BtnFuncCellType _btnType)
    {
        int lv, lvVip;
        // The required levels are discarded; only the open state is returned.
        return IsOpen(_btnType, out lv, out lvVip);
    }

    /// <summary>
    /// 返回两个变量。是否开启，开启条件的等级
    /// </summary>
    /// <param name="_btnType"></param>
    /// <param name="lv">开启等级</param>
    /// <returns></returns>
    public static bool IsOpen(BtnFuncCellType _btnType, out int lv)
    {
        lv = 0;
        int lvVip = 0;
        return IsOpen(_btnType, out lv, out lvVip);
    }

    /// <summary>
    /// 返回三个变量。是否开启，开启条件的等级
    /// </summary>
    /// <param name="_btnType"></param>
    /// <param name="lv">开启等级</param>
    /// <param name="lvVip">vip开启等级</param>
    /// <returns></returns>
    public static bool IsOpen(BtnFuncCellType _btnType, out int lv, out int lvVip)
    {
        lv = 0;
        lvVip = 0;
        // Without loaded user data every function counts as closed.
        if (DataPort.user.data == null)
        {
            return false;
        }

        // The same activity-window test that change applies to type 1501 runs here before any
        // table lookup.
        if (_btnType == BtnFuncCellType.t特惠)
        {
            if (DataPort.user.data.CreateDay > DataPort.activity.newActivDays)
            {
                return false;
            }
            else if (DataPort.activity.baseActivList.Count == 0)
            {
                return false;
            }
            else
            {
                Base_activity baseActiv = DataPort.activity.baseActivList.Find(p => p.IsEnd == false);
                if (baseActiv == null)
                {
                    return false;
                }
            }
        }

        Base_openFunc data = null;
        // Only typeID is matched, so the first row in id order is used whatever its enterType.
        for (int i = 0; i < baseList.Count; i++)
        {
            if (baseList[i].typeID == (int)_btnType)
            {
                data = baseList[i];
                break;
            }
        }

        // A type with no configured row falls through and is reported as open.
        if (data != null)
        {
            if (data.typeID == 2701 && NoticeAct_Controller.IsOpen_NoticeAct() == false)
            {
                return false;
            }
            // The required levels are filled before the mission check, so callers get them even
            // for mission-gated rows.
            lv = data.lv;
            lvVip = data.vipLv;
            if (data.openType != 1)
            {
                return DataPort.user.IsMissionOpenFun(data.openType, data.mid);
            }
            else
            {
                // Same rule as in change: a high enough level or, when vipLv is set, a high enough
                // VIP level opens the function.
                if (data.lv > DataPort.user.data.lv && (data.vipLv == 0 || data.vipLv > DataPort.user.data.vip)) return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Maps a view name, plus an optional context value, to a typeID and applies the same level,
    /// VIP or mission rule as the type-based overloads.
    /// </summary>
    public static bool IsOpen(string _viewName, object vData = null)
    {
        int tid = -1;
        Base_openFunc data = null;
        // Charge views are refused outright when GameConfig.canCharge is false, before any table
        // lookup.
        if (_viewName == "FirstRecharge" || _viewName == "Charge")
        {
            if (!GameConfig.canCharge) return false;
        }
        switch (_viewName)
        {
            case "SignMthPanel":
                // SignMthPanel leaves tid at -1 after its own checks, so its row, if any, is then
                // found by view name.
                if (!DataPort.activity.inSignActivity) return false;
                if (!IsOpen(BtnFuncCellType.y运营计划)) return false;
                break;
            case "GoldPointing": tid = 101; break;
            case "Farm": tid = 2401; break;
            case "Activity": tid = 1501; break;
            case "Charge": tid = 201; break;
            case "TipFlowerRanking": tid = 801; break;
            case "ChouCardV2":
                tid = 1401; //[抽卡]
                // vData must be a boxed int; any other value keeps the general draw type 1401.
                if (vData != null && vData.GetType() == typeof(int))
                {
                    if ((int)vData == DrawHeroCardV2.Type_Card) tid = 2901; //[英雄召唤]
                    else if ((int)vData == DrawHeroCardV2.Type_Equip) tid = 2501; //[装备召唤]
                }
                break;
            case "Exchange":
                tid = 1601;
                // vData is read as an ExchangeOpenVO; an unrecognised typeOpen keeps 1601.
                if (vData != null) {
                    if ((vData as ExchangeOpenVO).typeOpen == Exchange.TYPE_LADDER) tid = 1603; //多倍兑换
                    else if ((vData as ExchangeOpenVO).typeOpen == Exchange.TYPE_SPAR) tid = 1602; //单次兑换
                    else if ((vData as ExchangeOpenVO).typeOpen == Exchange.TYPE_NORMAL) tid = 1601; //兑换
                    else if ((vData as ExchangeOpenVO).typeOpen == Exchange.TYPE_Guild) tid = 2802; //公会兑换
                }
                break;
            case "DressUp": tid = 301; break;
            case "RideDressUp": tid = 401; break;
            case "Mission":
                tid = 2001;
                if (vData != null)
                {
                    if ((string)vData == MissionController.Type_Main) tid = 2001; //主线任务
                    else if ((string)vData == MissionController.Type_Day) tid = 2003; //日常任务
                }
                break;
            case "HeroUpgradeMainRole":
                tid = 2101; //主角培养
                // Only a boxed HeroUpgradeOpenType value selects a sub-page id; otherwise 2101 is
                // used.
                if (vData != null && vData.GetType() == typeof(HeroUpgradeOpenType))
                {
                    if ((int)vData == (int)HeroUpgradeOpenType.EvolveList) tid = 2103; //提升等级
                    else if ((int)vData == (int)HeroUpgradeOpenType.SkillList) tid = 2107; //技能
                }
                break;
            case "HeroPet": tid = 2108; break;
            case "CopyActivList":
                // With no vData or an unlisted chapter, tid stays -1 and the lookup falls back to
                // the view name.
                if (vData != null)
                {
                    if (((User_copyActNum)vData).chapter == (int)CopyCampaignType.Journey) tid = 1702;//金币副本
                    else if (((User_copyActNum)vData).chapter == (int)CopyCampaignType.Fragment) tid = 1703; //经验副本
                    else if (((User_copyActNum)vData).chapter == (int)CopyCampaignType.Visite) tid = 1705; //貂蝉副本
                }
                break;
            default:
                break;
        }

        // tid -1 means the name was not mapped: the row is found by viewName, and a view with no
        // row is treated as open.
        if (tid == -1)
        {
            for (int i = 0; i < baseList.Count; i++)
            {
                if (baseList[i].viewName == _viewName)
                {
                    data = baseList[i];
                    break;
                }
            }
            if (data == null) return true;
        }

        // A mapped tid with no matching row also ends as open.
        if (data == null)
        {
            for (int i = 0; i < baseList.Count; i++)
            {
                if (baseList[i].typeID == tid)
                {
                    data = baseList[i];
                    break;
                }
            }
        }

        if (data != null)
        {
            if (data.openType != 1)
            {
                return DataPort.user.IsMissionOpenFun(data.openType, data.mid);
            }
            else
            {
                if (data.lv > DataPort.user.data.lv && (data.vipLv == 0 || data.vipLv > DataPort.user.data.vip)) return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Unity sends pointer events only to enabled components, and ToEnabled switches this one off
    /// once the function opens, so this tip only shows while the function is locked.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (data.openType != 1)
        {
            if (DataPort.user.IsMissionOpenFun(data.openType, data.mid) == false)
            {
                // The gating mission is looked up by mid only to name it in the tip; openType 2
                // uses text 69, other types text 68, and a missing mission gives the generic text
                // 36.
                Base_mission base_mission = Singleton.Instance.DBH.SelectFirstDB<Base_mission>("base_mission", "id=" + data.mid);
                if (base_mission != null)
                {
                    if (data.openType == 2)
                    {
                        DataPort.tip.ViewSys(Language.Get(69, new string[] { base_mission.name }));
                    }
                    else
                    {
                        DataPort.tip.ViewSys(Language.Get(68, new string[] { base_mission.name }));
                    }
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(36));
                }
                return;
            }
        }
        else
        {
            // Here a VIP-gated row shows the tip if either level or VIP is short, and the message
            // carries only the required level.
            if (data.vipLv > 0)
            {
                if (data.lv > DataPort.user.data.lv || data.vipLv > DataPort.user.data.vip)
                {
                    DataPort.tip.ViewSys(Language.Get(70, new string[] { data.lv.ToString() }));
                    return;
                }
            }
            else
            {
                if (data != null && data.lv > DataPort.user.data.lv)
                {
                    DataPort.tip.ViewSys(Language.Get(70, new string[] { data.lv.ToString() }));
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first row in id order with this typeID, or null when none exists.
    /// </summary>
    public static Base_openFunc OpenDB(BtnFuncCellType _btnType)
    {
        for (int i = 0; i < baseList.Count; i++)
        {
            if (baseList[i].typeID == (int)_btnType)
            {
                return baseList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 添加关闭图标
    /// </summary>
    void addLockIco()
    {
        if (data == null) return;
        // lockico -1 means no overlay for this row, so any existing one is removed.
        if (data.lockico == -1)
        {
            if (imgLock != null)
            {
                GameObject.Destroy(imgLock.gameObject);
            }
            imgLock = null;
            return;
        }

        // An overlay already exists; it keeps the data it was given.
        if (imgLock != null) return;

        if (imgLockRES == null)
        {
            // The prefab path is stored per instance, so each button loads it on first need; the
            // callback checks imgLock again so a second request made before loading finishes only
            // refreshes the data instead of creating another overlay.
            AppLoad.LoadAsset("town/ui", "openfunclock", () =>
            {
                //这是是路径
                imgLockRES = LoadManager.GetBundleAsset<GameObject>("town/ui", "openfunclock");
                if (imgLockRES != null)
                {
                    if (imgLock == null)
                    {
                        GameObject go = GameObject.Instantiate(imgLockRES);
                        imgLock = go.GetComponent<OpenFuncLock>();
                        // Passing false keeps the prefab's local position, rotation and scale
                        // under this button.
                        imgLock.transform.SetParent(this.transform, false);
                    }
                    imgLock.setData(data);
                }
            });
        }
        else
        {
            if (imgLock == null)
            {
                GameObject go = GameObject.Instantiate(imgLockRES);
                imgLock = go.GetComponent<OpenFuncLock>();
                imgLock.transform.SetParent(this.transform, false);
            }
            imgLock.setData(data);
        }
    }

    /// <summary>
    /// Switches this component off and stops user-change updates, leaving the button in its current
    /// state.
    /// </summary>
    void ToEnabled()
    {
        this.enabled = false;
        DataPort.user.onValueChanged -= change;
    }

    /// <summary>
    /// Removes the overlay and both event subscriptions so the shared DataPort events no longer
    /// call into this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        if (imgLock != null) GameObject.Destroy(imgLock.gameObject);
        DataPort.user.onValueChanged -= change;
        DataPort.mission.onValueChanged -= changeMis;
    }
}
