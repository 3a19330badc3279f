/*
 * Holds the player's profile as mirrored from server JSON. The constructor logs the payload and
 * hands it to SetData, which can be called again with partial packets: each key is copied only
 * when present, so absent keys keep their last value. A few keys also derive state or fire the
 * public Action callbacks (spar, RMBTotal, lively, reds, plv, actGet and actGetTime), so
 * subscribers see the value only after it is stored. ListReds and CreateDay compute views on
 * demand from the raw reds string and createtime, and the finalizer drops every callback and the
 * cached list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Fields and properties are public and writable by any caller, but only SetData keeps the cached
/// ListReds and the derived expMax in step with their sources, so writing reds or exp directly
/// leaves those stale.
/// </summary>
public class User {
    public int uid;//玩家唯一id    
    public string name;//玩家姓名
    public int lv;//玩家等级
    public int exp;//经验
    public int expMax;//经验上限
    public int roleId;//玩家性别
    public string pet = string.Empty;//玩家宠物信息
    public string ride = string.Empty;//玩家载具信息
    public string avatar;//玩家当前形象
    public string dress = string.Empty;//玩家时装信息
    float _spartotal = 0.0f;
    public int goldenNum { get; set; }
    public int vip { get; set; }

    float _rMBTotal = 0.0f;
    /// <summary>
    /// Cache of reds in parsed form; null means not yet parsed, and SetData sets it back to null
    /// whenever a new reds string arrives.
    /// </summary>
    private List<int> _listReds = null;
    
    public int action;//麒麟冠能量
    public long actionTime;//恢复冠的可操作时间，便于客户端通知显示
    public long coinLeaveTime;//玩家竞技场挑战时间
    public long timeLogin;//上次登录时间
    public long createtime;//玩家创建时间
    public long spar;
    public long gold;
    public long badge;
    public int consCoin;
    public int consDis;
    public int cristal;
    public int gift;
    public int lively;
    public bool isRelicsMsg;
    public int teachID;
    public int fight;
    public int fightlv;
    public long actionDay;
    /// <summary>
    /// Filled by splitting the text of the "mid" value with the ToArray extension, not with
    /// string.Split.
    /// </summary>
    public string[] mid;
    /// <summary>
    /// Callbacks that SetData invokes after storing the matching key; each is null-checked before
    /// the call, so having no subscriber is allowed.
    /// </summary>
    public System.Action OnSparChange;
    public System.Action<List<int>> OnRedNew;
    public System.Action<string> onPlvNew;
    public System.Action OnMissionDailyNew;
    public System.Action OnRMBNew;
    public System.Action<string, int> OnActionGetNew;

    /// <summary>
    /// Logs the whole payload and then applies it through SetData, so members whose keys are absent
    /// keep their defaults (0, null, or the empty strings given to pet, ride and dress).
    /// </summary>
    public User(JsonData data) {
        Debug.Log("user data init : " + data.ToJson());
        SetData(data);
    }
    

    /// <summary>
    /// SetData fills this by parsing the JSON value's text, so the server may send the total as an
    /// integer or a decimal.
    /// </summary>
    public float RMBTotal {
        get {
            return _rMBTotal;
        }
        set {
            _rMBTotal = value;
        }
    }

    /// <summary>
    /// Parsed the same way as RMBTotal in SetData, but no callback fires when it changes.
    /// </summary>
    public float spartotal {
        get {
            return _spartotal;
        }
        set {
            _spartotal = value;
        }
    }

    int _totalCharge;
    public int totalCharge {
        get {
            return _totalCharge;
        }
        set {
            _totalCharge = value;
        }
    }

    int _numAddAction;
    public int numAddAction {
        get {
            return _numAddAction;
        }
        set {
            _numAddAction = value;
        }
    }
    string[] _shareNum;
    public string[] shareNum {
        get {
            return _shareNum;
        }
        set {
            _shareNum = value;
        }
    }
    int _honor;
    public int honor {
        get {
            return _honor;
        }
        set {
            _honor = value;
        }
    }
    int _killDragonNum;
    public int killDragonNum {
        get {
            return _killDragonNum;
        }
        set {
            _killDragonNum = value;
        }
    }
    int _waveNum;
    public int waveNum {
        get {
            return _waveNum;
        }
        set {
            _waveNum = value;
        }
    }
    int _shareCity;
    public int shareCity {
        get {
            return _shareCity;
        }
        set {
            _shareCity = value;
        }
    }
    string[] _formation;
    public string[] formation {
        get {
            return _formation;
        }
        set {
            _formation = value;
        }
    }
    int _town;
    public int town {
        get {
            return _town;
        }
        set {
            _town = value;
        }
    }
    int _tid;
    public int tid {
        get {
            return _tid;
        }
        set {
            _tid = value;
        }
    }
    /// <summary>The pet id of the player's main role.</summary>
    public int role_tid {
        get {
            User_pet main = DataPort.pet.GetRoleMain();
            return main == null ? 0 : main.pid;
        }
    }
    bool _getFirst;
    public bool getFirst {
        get {
            return _getFirst;
        }
        set {
            _getFirst = value;
        }
    }
    int _oldLv;
    public int oldLv {
        get {
            return _oldLv;
        }
        set {
            _oldLv = value;
        }
    }
    int _weakID;
    public int weakID {
        get {
            return _weakID;
        }
        set {
            _weakID = value;
        }
    }
    bool _firstCall;
    public bool firstCall {
        get {
            return _firstCall;
        }
        set {
            _firstCall = value;
        }
    }
    int _skillCount;
    public int skillCount {
        get {
            return _skillCount;
        }
        set {
            _skillCount = value;
        }
    }
    int _buySkillTime;
    public int buySkillTime {
        get {
            return _buySkillTime;
        }
        set {
            _buySkillTime = value;
        }
    }
    int _skillCountET;
    public int skillCountET {
        get {
            return _skillCountET;
        }
        set {
            _skillCountET = value;
        }
    }
    int _maidNum;
    public int maidNum {
        get {
            return _maidNum;
        }
        set {
            _maidNum = value;
        }
    }
    int _touchNum;
    public int touchNum {
        get {
            return _touchNum;
        }
        set {
            _touchNum = value;
        }
    }
    int _headoffNum;
    public int headoffNum {
        get {
            return _headoffNum;
        }
        set {
            _headoffNum = value;
        }
    }
    int _highNum;
    public int highNum {
        get {
            return _highNum;
        }
        set {
            _highNum = value;
        }
    }
    int _conNum;
    public int conNum {
        get {
            return _conNum;
        }
        set {
            _conNum = value;
        }
    }
    int _buyHeadoff;
    public int buyHeadoff {
        get {
            return _buyHeadoff;
        }
        set {
            _buyHeadoff = value;
        }
    }
    int _food;
    public int food {
        get {
            return _food;
        }
        set {
            _food = value;
        }
    }
    int _skillNum;
    public int skillNum {
        get {
            return _skillNum;
        }
        set {
            _skillNum = value;
        }
    }
    int _flower;
    public int flower {
        get {
            return _flower;
        }
        set {
            _flower = value;
        }
    }
    int _social;
    public int social {
        get {
            return _social;
        }
        set {
            _social = value;
        }
    }
    int _flowerRank;
    public int flowerRank {
        get {
            return _flowerRank;
        }
        set {
            _flowerRank = value;
        }
    }

    string _reds;
    public string reds {
        get {
            return _reds;
        }
        set {
            _reds = value;
        }
    }//当人物没初始化或未做红点记录时，此值为”“空字符串。
    
    int _strength;
    public int strength {
        get {
            return _strength;
        }
        set {
            _strength = value;
        }
    }
    int _love;
    public int love {
        get {
            return _love;
        }
        set {
            _love = value;
        }
    }
    /// <summary>
    /// Parses reds lazily on first read: the string is split on commas with the ToArray extension
    /// and each piece goes through int.Parse, so a non-numeric piece throws FormatException. The
    /// same list instance is returned until SetData receives a new reds value and clears the cache.
    /// Example: reds "3,7" yields [3, 7].
    /// </summary>
    public List<int> ListReds {
        get {
            if(_listReds==null)
            {
                _listReds = new List<int>();
                var arr = reds.ToArray(',',true,true);
                for (int i = 0; i < arr.Length; i++) {
                    _listReds.Add(int.Parse(arr[i]));
                }
            }
            return _listReds;
        }
    }

    string _plv;
    public string plv {
        get {
            return _plv;
        }
        set {
            _plv = value;
        }
    }
    int _gid;
    public int gid {
        get {
            return _gid;
        }
        set {
            _gid = value;
        }
    }
    int _hitBoss;
    public int hitBoss {
        get {
            return _hitBoss;
        }
        set {
            _hitBoss = value;
        }
    }
    int _soul;
    public int soul {
        get {
            return _soul;
        }
        set {
            _soul = value;
        }
    }
    int _soulTime;
    public int soulTime {
        get {
            return _soulTime;
        }
        set {
            _soulTime = value;
        }
    }
    int _overSoul;
    public int overSoul {
        get {
            return _overSoul;
        }
        set {
            _overSoul = value;
        }
    }
    int _saveSoul;
    public int saveSoul {
        get {
            return _saveSoul;
        }
        set {
            _saveSoul = value;
        }
    }

    string _actGet;
    public string actGet {
        get {
            return _actGet;
        }
        set {
            _actGet = value;
        }
    }
    int _actGetTime;
    public int actGetTime {
        get {
            return _actGetTime;
        }
        set {
            _actGetTime = value;
        }
    }
    int _lostTips;
    public int lostTips {
        get {
            return _lostTips;
        }
        set {
            _lostTips = value;
        }
    }
    int _flock;
    public int flock {
        get {
            return _flock;
        }
        set {
            _flock = value;
        }
    }
    string[] _sevenGet;
    public string[] sevenGet {
        get {
            return _sevenGet;
        }
        set {
            _sevenGet = value;
        }
    }
    int _point;
    public int point {
        get {
            return _point;
        }
        set {
            _point = value;
        }
    }
    int _setmid;
    public int setmid {
        get {
            return _setmid;
        }
        set {
            _setmid = value;
        }
    }
    int _wishLv;
    public int wishLv {
        get {
            return _wishLv;
        }
        set {
            _wishLv = value;
        }
    }
    int _wishTimes;
    public int wishTimes {
        get {
            return _wishTimes;
        }
        set {
            _wishTimes = value;
        }
    }
    int _wishFreeTime;
    public int wishFreeTime {
        get {
            return _wishFreeTime;
        }
        set {
            _wishFreeTime = value;
        }
    }
    int _pumpScore;
    public int pumpScore {
        get {
            return _pumpScore;
        }
        set {
            _pumpScore = value;
        }
    }
    /// <summary>
    /// Copies each key found in the packet into the matching member and leaves every other member
    /// untouched, so the server can send partial updates. Most values use LitJson's explicit casts,
    /// which require the JSON type to match the target (an int member needs a JSON integer);
    /// RMBTotal, spartotal and soul go through ToString and Parse and accept either form.
    /// </summary>
    public void SetData(JsonData data) {
        // JsonData implements IDictionary, so Contains tests for a key before it is read.
        IDictionary dic = data;
        if (dic.Contains("uid")) {
            uid = (int)data["uid"];
        }               
        
        if (dic.Contains("name")) {
            name = (string)data["name"];
        }

        if (dic.Contains("lv")) {
            lv = (int)data["lv"];
        }

        if (dic.Contains("exp"))
        {
            exp = (int)data["exp"];
            // expMax is the exp2 column of the Base_exp row for the next level, capped at
            // GameConfig.PET_LV_MAX. lv is handled earlier in this method, so a packet carrying
            // both uses the new level. Example: lv 9 looks up the row with lv 10, while lv already
            // at the cap looks up the cap row itself. expMax is recomputed only when exp arrives,
            // not when lv changes alone.
            Base_exp baseData = DataPort.pet.ListBaseExp.Find(d => d.lv == Mathf.Min(lv + 1, GameConfig.PET_LV_MAX));
            expMax = baseData.exp2;
        }

        if (dic.Contains("avatar")) {
            avatar = (string)data["avatar"];
        }
        
        if (dic.Contains("roleId")) {
            roleId = (int)data["roleId"];
        }
        
        if (dic.Contains("action")) {
            action = (int)data["action"];
        }
        
        if (dic.Contains("actionTime")) {
            // The JSON value must be an integer that fits in int; it is then widened to the long
            // field. timeLogin, createtime and actionDay below follow the same rule.
            actionTime = (int)data["actionTime"];
        }
        if (dic.Contains("timeLogin")) {
            timeLogin = (int)data["timeLogin"];
        }
        if (dic.Contains("createtime"))
        {
            createtime = (int)data["createtime"];
        }
        if (dic.Contains("teachID"))
        {
            teachID = (int)data["teachID"];
        }
        if (dic.Contains("fight"))
        {
            fight = (int)data["fight"];
        }
        if (dic.Contains("fightlv"))
        {
            fightlv = (int)data["fightlv"];
        }
        if (dic.Contains("spar")) {

            // LitJson stores a JSON number as Int or Long depending on its size, so both are
            // accepted; any other JSON type leaves spar unchanged, yet OnSparChange still fires
            // because the key was present.
            switch (data["spar"].GetJsonType())
            {
                case JsonType.Int:
                    spar = (int)data["spar"];
                    break;
                case JsonType.Long:
                    spar = (long)data["spar"];
                    break;
            }
            if (OnSparChange != null)
                OnSparChange();
        }

        if (dic.Contains("gold"))
        {
            // Same Int or Long handling as spar, but no callback fires.
            switch (data["gold"].GetJsonType())
            {
                case JsonType.Int:
                    gold = (int)data["gold"];
                    break;
                case JsonType.Long:
                    gold = (long)data["gold"];
                    break;
            }
        }

        if (dic.Contains("isRelicsMsg"))
        {
            // 0 becomes false and any other integer true; the value must be a JSON integer, unlike
            // firstCall, which is cast from a JSON boolean.
            isRelicsMsg = ((int)data["isRelicsMsg"] == 0) ? false : true;
        }
        
        if (dic.Contains("goldenNum")) {
            goldenNum = (int)data["goldenNum"];
        }
        if (dic.Contains("vip")) {
            vip = (int)data["vip"];
        }
        if (dic.Contains("RMBTotal")) {
			// Parsing the text form accepts integer or decimal JSON; OnRMBNew fires only after the
			// new total is stored.
			RMBTotal = float.Parse(data["RMBTotal"].ToString());

			if(OnRMBNew != null)
				OnRMBNew();
        }
        if (dic.Contains("spartotal")) {
            spartotal = float.Parse(data["spartotal"].ToString());
        }       
        
        if (dic.Contains("totalCharge")) {
            totalCharge = (int)data["totalCharge"];
        }
        if (dic.Contains("numAddAction")) {
            numAddAction = (int)data["numAddAction"];
        }
        
        if (dic.Contains("shareNum")) {
            // string.Split keeps empty entries, so "" gives one empty element and "1,,2" gives
            // three; formation is split the same way, while mid and sevenGet use the ToArray
            // extension.
            shareNum = ((string)data["shareNum"]).Split(',');
        }

        if (dic.Contains("actionDay"))
        {
            actionDay = (int)data["actionDay"];
        }

        if (dic.Contains("killDragonNum")) {
            killDragonNum = (int)data["killDragonNum"];
        }
        
        if (dic.Contains("waveNum")) {
            waveNum = (int)data["waveNum"];
        }

        if (dic.Contains("shareCity")) {
            shareCity = (int)data["shareCity"];
        }

        if (dic.Contains("formation")) {
            formation = ((string)data["formation"]).Split(',');
        }  
        
        if (dic.Contains("honor")) {
            honor = (int)data["honor"];
        }
        
        if (dic.Contains("gift")) {
            gift = (int)data["gift"];
        }
        
        if (dic.Contains("lively")) {
            lively = (int)data["lively"];
            // Arrival of lively is what signals daily mission subscribers, even if the value did
            // not change.
            if(OnMissionDailyNew!=null)
                OnMissionDailyNew();
        }

        if (dic.Contains("badge")) {
            badge = (int)data["badge"];
        }
        
        if (dic.Contains("consCoin")) {
            consCoin = (int)data["consCoin"];
        }

        if (dic.Contains("consDis")) {
            consDis = (int)data["consDis"];
        }

        if (dic.Contains("cristal")) {
            cristal = (int)data["cristal"];
        }

        if (dic.Contains("town")) {
            town = (int)data["town"];
        }

        if (dic.Contains("getFirst")) {
            // Same 0 or nonzero rule as isRelicsMsg.
            getFirst = ((int)data["getFirst"] == 0) ? false : true;
        }

        if (dic.Contains("oldLv")) {
            oldLv = (int)data["oldLv"];
        }

        if (dic.Contains("tid")) {
            tid = (int)data["tid"];
        }

        if (dic.Contains("weakID")) {
            weakID = (int)data["weakID"];
        }

        if (dic.Contains("firstCall")) {
            // Read as a JSON boolean, so an integer here would fail the cast.
            firstCall = (bool)data["firstCall"];
        }

        if (dic.Contains("skillCount")) {
            skillCount = (int)data["skillCount"];
        }

        if (dic.Contains("skillCountET")) {
            skillCountET = (int)data["skillCountET"];
        }

        if (dic.Contains("buySkillTime")) {
            buySkillTime = (int)data["buySkillTime"];
        }

        if (dic.Contains("maidNum")) {
            maidNum = (int)data["maidNum"];
        }

        if (dic.Contains("touchNum")) {
            touchNum = (int)data["touchNum"];
        }

        if (dic.Contains("headoffNum")) {
            headoffNum = (int)data["headoffNum"];
        }

        if (dic.Contains("highNum")) {
            highNum = (int)data["highNum"];
        }

        if (dic.Contains("conNum")) {
            conNum = (int)data["conNum"];
        }

        if (dic.Contains("buyHeadoff")) {
            buyHeadoff = (int)data["buyHeadoff"];
        }

        if (dic.Contains("food")) {
            food = (int)data["food"];
        }

        if (dic.Contains("skillNum")) {
            skillNum = (int)data["skillNum"];
        }

        if (dic.Contains("flower")) {
            flower = (int)data["flower"];
        }

        if (dic.Contains("social")) {
            social = (int)data["social"];
        }

        if (dic.Contains("flowerRank")) {
            flowerRank = (int)data["flowerRank"];
        }

        if (dic.Contains("mid")) {
            mid = data["mid"].ToString().ToArray(',', true, true);
        }

        if (dic.Contains("reds")) {
            // The cache is dropped before reds is replaced, so the ListReds passed to OnRedNew
            // parses the new string instead of returning the old list.
            _listReds = null;
            reds = (string)data["reds"];
            if(OnRedNew!=null)
                OnRedNew(ListReds);
        }

        if (dic.Contains("strength")) {
            strength = (int)data["strength"];
        }

        if (dic.Contains("plv")) {
            plv = (string)data["plv"];
            // Each plv update calls DataPort.pet.AddKeyWord with "sciencePerson" and 1 before
            // onPlvNew receives the new value.
            DataPort.pet.AddKeyWord("sciencePerson", 1);
            if (onPlvNew != null)
                onPlvNew(plv);
        }

        if (dic.Contains("gid"))
        {
            gid = (int)data["gid"];
        }

        if (dic.Contains("hitBoss")) {
            hitBoss = (int)data["hitBoss"];
        }

        if (dic.Contains("soul")) {
            // Parsed from text, so soul may arrive as a JSON number or a numeric string.
            soul = int.Parse(data["soul"].ToString());
        }

        if (dic.Contains("soulTime")) {
            soulTime = (int)data["soulTime"];
        }

        if (dic.Contains("overSoul")) {
            overSoul = (int)data["overSoul"];
        }

        if (dic.Contains("saveSoul")) {
            saveSoul = (int)data["saveSoul"];
        }

        if (dic.Contains("love")) {
            love = (int)data["love"];
        }

        if (dic.Contains("lostTips")) {
            lostTips = (int)data["lostTips"];
        }

        // Records whether either actGet key arrived, so the callback below runs at most once per
        // packet.
        bool changeActGet = false;
        if (dic.Contains("actGet")) {
            actGet = (string)data["actGet"];
            changeActGet =true;
        }
        if (dic.Contains("actGetTime")) {
            actGetTime = (int)data["actGetTime"];
            changeActGet = true;
        }
        if (changeActGet)
        {
            // Passes both current values, so a packet carrying only actGetTime still supplies the
            // last stored actGet, and the reverse.
            if (OnActionGetNew != null)
                OnActionGetNew(actGet, actGetTime);
        }

        if (dic.Contains("flock")) {
            flock = (int)data["flock"];
        }

        if (dic.Contains("sevenGet")) {
            // Split with the ToArray extension, as mid is.
            sevenGet = data["sevenGet"].ToString().ToArray(',', true, true);
        }
        if (dic.Contains("point")) {
            point = (int)data["point"];
        }
        if (dic.Contains("setmid")) {
            setmid = (int)data["setmid"];
        }
        if (dic.Contains("wishLv")) {
            wishLv = (int)data["wishLv"];
        }
        if (dic.Contains("wishTimes")) {
            wishTimes = (int)data["wishTimes"];
        }
        if (dic.Contains("wishFreeTime")) {
            wishFreeTime = (int)data["wishFreeTime"];
        }
        if (dic.Contains("pumpScore")) {
            pumpScore = (int)data["pumpScore"];
        }
    }

    /// <summary>
    /// Counts days since creation, with the creation day as day 1: the start time is truncated to
    /// midnight, the whole seconds up to the current server time are divided by 86400, and 1 is
    /// added. Both times are turned into DateTime by Func.GetTime from the text of their numeric
    /// values. Example: created at 10:00 and read at 09:00 two calendar days later gives 57 hours =
    /// 205200 s, 205200 / 86400 = 2, result 3.
    /// </summary>
    public int CreateDay
    {
        get
        {
            var sec = createtime.ToString();
			var now = Singleton.Instance.curServerTime.ToString();
			System.DateTime startTime = Func.GetTime(sec);
			startTime = new System.DateTime(startTime.Year, startTime.Month, startTime.Day, 0, 0, 0);
			System.DateTime nowTimer = Func.GetTime(now);
            int count1 = System.Convert.ToInt32((nowTimer - startTime).TotalSeconds);//创建至今秒数
            int day = count1 / 86400;//创建至今天数 
			return day + 1;
        }
    }

    /// <summary>
    /// Finalizer, run when the garbage collector reclaims the object; it nulls every callback and
    /// the cached red list.
    /// </summary>
    ~User() {
        OnSparChange = null;
        OnRedNew = null;
        onPlvNew = null;
        OnMissionDailyNew = null;
        OnRMBNew = null;
        _listReds=null;
        OnActionGetNew = null;
    }
}
