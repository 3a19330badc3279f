/*
 * Tracks monster-card progress: the key and sweep info, the player's chapter copies, friends'
 * copies and owned monster counts. Base tables for groups, copies, monsters and collect rows load
 * from the database on first access. Group checks compare owned monster counts with the monsterArr
 * requirements of a group, or of its next level once the group is active; they drive
 * GetGroupStatus and the red-dot methods. PropertyMonster adds up active-group properties per
 * chapter into a role total and a card total. A chapter's totals are scaled by its coefficient
 * when it has enough max-level groups. The player's result is cached in selfPro, and LoadUserCopy
 * clears that cache.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Linq;

public class Port_monsterCard
{
    /// <summary>
    /// 数据改变回调
    /// </summary>
    public System.Action<User_monster_copy> onValueChangedCopy;
    /// <summary>
    /// 怪物数据改变回调
    /// </summary>
    public System.Action<User_monster> onValueChangedMonster;
    /// <summary>
    /// 用户钥匙
    /// </summary>
    public System.Action<User_monster_info> onValueChangedInfo;

    private List<Base_monster_group> _baseGroup;
    private List<Base_monster_copy> _baseCopy;
    private List<Base_monster> _baseMonster;

    /// <summary>
    /// Null until LoadUserInfo first runs, after which it is updated in place.
    /// </summary>
    public User_monster_info userInfo;

    /// <summary>
    /// Player cache from PropertyMonster: element 0 is the role total and element 1 the card total.
    /// </summary>
    public Property[] selfPro;

    private List<Base_monster_collect> _baseCollectList;

    /// <summary>
    /// Maps a copy's "id" field to its index in queue; entries are only ever appended, so stored
    /// indexes stay valid.
    /// </summary>
    private Dictionary<int, int> keys = new Dictionary<int, int>();

    private List<User_monster_copy> queue = new List<User_monster_copy>();

    /// <summary>
    /// Friend copies are matched by chapter, not by id, and are kept apart from the player's own
    /// queue.
    /// </summary>
    private List<User_monster_copy> copyFriend = new List<User_monster_copy>();

    private List<User_monster> userMonster = new List<User_monster>();


    public Port_monsterCard() { }

    ~Port_monsterCard()
    {
        onValueChangedCopy = null;
    }

    /// <summary>
    /// 钥匙
    /// </summary>
    /// <param name="jsonData"></param>
    public void LoadUserInfo(JsonData jsonData)
    {
        // A single object is applied directly; for an array only element 0 is read and any further
        // elements are ignored.
        if (!jsonData.IsArray)
        {
            if (userInfo == null)
            {
                userInfo = new User_monster_info(jsonData);
            }
            else
                userInfo.SetData(jsonData);

            if (onValueChangedInfo != null)
                onValueChangedInfo(userInfo);
        }
        else if (jsonData.IsArray)
        {

            if (userInfo == null)
            {
                userInfo = new User_monster_info(jsonData[0]);
            }
            else
                userInfo.SetData(jsonData[0]);

            if (onValueChangedInfo != null)
                onValueChangedInfo(userInfo);
        }
    }

    /// <summary>
    /// 怪物挑战  玩家自己请求的数据
    /// </summary>
    /// <param name="jsonData"></param>
    public void LoadUserCopy(JsonData jsonData)
    {

        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserCopy(jsonData[i]);
            }
        }
        else
        {
            AddUserCopy(jsonData);
        }
        // Cleared after every copy is applied, so the next player PropertyMonster call rebuilds
        // from the new data.
        selfPro = null;
    }

    /// <summary>
    /// onValueChangedCopy fires for new and updated copies alike, with the affected copy.
    /// </summary>
    private void AddUserCopy(JsonData jsonData)
    {
        int position = (int)jsonData["id"];
        if (keys.ContainsKey(position))
        {
            User_monster_copy copy = queue[keys[position]];
            copy.setData(jsonData);

            if (onValueChangedCopy != null)
                onValueChangedCopy(copy);
        }
        else
        {
            keys.Add(position, queue.Count);
            User_monster_copy copy = new User_monster_copy(jsonData);
            queue.Add(copy);

            if (onValueChangedCopy != null)
                onValueChangedCopy(copy);
        }
    }

    /// <summary>
    /// 怪物挑战好友数据
    /// </summary>
    /// <param name="jsonData"></param>
    /// <returns></returns>
    public List<User_monster_copy> LoadFriendCopy(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddFriendCopy(jsonData[i]);
            }
        }
        else
        {
            AddFriendCopy(jsonData);
        }
        // Returns the internal list itself; clearFriendCopy and later loads change what the caller
        // holds.
        return copyFriend;
    }

    /// <summary>
    /// Raises no event, unlike the player's copies.
    /// </summary>
    private void AddFriendCopy(JsonData jsonData)
    {
        int chapter = (int)jsonData["chapter"];
        User_monster_copy copy = null;
        for (int i = 0; i < copyFriend.Count; i++)
        {
            if (copyFriend[i].chapter == chapter)
            {
                copy = copyFriend[i];
                break;
            }
        }
        if (copy != null)
        {
            copy.setData(jsonData);
        }
        else
        {
            copy = new User_monster_copy(jsonData);
            copyFriend.Add(copy);
        }
    }

    /// <summary>
    /// 清出好友数据
    /// </summary>
    public void clearFriendCopy()
    {
        copyFriend.Clear();
    }

    /// <summary>
    /// 怪物 数据
    /// </summary>
    /// <param name="jsonData"></param>
    public void LoadMonster(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserMonster(jsonData[i]);
            }
        }
        else
        {
            AddUserMonster(jsonData);
        }
    }

    /// <summary>
    /// Linear search by mid; an existing monster is updated in place and the callback fires before
    /// returning, so each entry fires it once.
    /// </summary>
    private void AddUserMonster(JsonData jsonData)
    {
        User_monster user_monster = null;
        int mid = (int)jsonData["mid"];
        for (int i = 0; i < userMonster.Count; i++)
        {
            if (mid == userMonster[i].mid)
            {
                user_monster = userMonster[i];
                user_monster.SetData(jsonData);
                if (onValueChangedMonster != null)
                    onValueChangedMonster(user_monster);
                return;
            }
        }
        user_monster = new User_monster(jsonData);
        userMonster.Add(user_monster);
        if (onValueChangedMonster != null)
            onValueChangedMonster(user_monster);

    }

    /// <summary>
    /// 每日可以免费扫荡一次  可累计五次
    /// </summary>
    /// <returns></returns>
    private bool Red_GetSweepNum()
    {

        // Goes through DataPort.monsterC rather than this instance, so both must refer to the same
        // data.
        if (DataPort.monsterC.userInfo.copyNum >= 5)  //可扫荡次数到了上限  直接显示红点
        {
            return true;
        }
        Base_monster_collect bmc = null;
        // Picks the collect row with the highest lv that does not exceed the user's level.
        for (int i = 0; i < listBaseCollect.Count; i++)
        {
            if (listBaseCollect[i].lv <= DataPort.user.data.lv)
            {
                if (bmc == null)
                {
                    bmc = listBaseCollect[i];
                }
                else
                    if (bmc.lv < listBaseCollect[i].lv)
                {
                    bmc = listBaseCollect[i];
                }
            }
        }
        // va is the time left until ET. For example, ET − now = 7200, time = 3600 and copyNum = 3
        // give num = 2, and 2 + 3 ≥ 5 shows the dot. Less than one full period left gives false.
        int va = DataPort.monsterC.userInfo.ET - Singleton.Instance.curServerTime;
        if (va >= bmc.time)
        {
            int num = va / bmc.time;
            if (num + DataPort.monsterC.userInfo.copyNum >= 5)
            {
                return true;
            }
        }

        return false;
    }

    public User_monster GetMonsterBuyMid(int mid)
    {
        // Returns null when the user owns no monster with this mid.
        return userMonster.Find((p) => { return p.mid == mid; });
    }

    /// <summary>
    /// 是否存在小红点提示
    /// </summary>
    /// <returns></returns>
    public bool Red_HasActiv()
    {
        if (Red_GetSweepNum())  //可以扫荡
        {
            return true;
        }

        User_monster_copy copy = getLastCopy();
        if (copy == null)
        {
            return false;
        }
        // Checks every chapter from 1 up to the highest chapter present in queue.
        for (int i = 1; i < copy.chapter + 1; i++)  //小关
        {
            if (HaseActivBuyChapter(i))
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// 是否有激活标签
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public bool HaseActivBuyChapter(int chapter)
    {
        // For each current group the requirements come from the group itself while it is inactive.
        // Once it is active they come from the next level of the same chapter and type, or from
        // the group itself when no next level exists; active top groups are skipped. Returns true
        // on the first group whose requirements are all met.
        User_monster_copy copy = GetCopyBuyChapter(chapter);
        if (copy == null)
        {
            return false;
        }
        List<Base_monster_group> lGroup = copy.getCurrBaseGroup();
        int type = 0;
        for (int i = 0; i < lGroup.Count; i++)
        {
            type = 0;
            Base_monster_group inBmg = lGroup[i];
            if (copy.ActivBuyGID(lGroup[i].id))
            {
                type = 1;
            }
            if (type == 1)
            {
                if (lGroup[i].istop)
                {
                    type = 4;
                    continue;
                }
                inBmg = listBaseGroup.Find((p) => { return p.chapter == lGroup[0].chapter && p.type == lGroup[i].type && p.lv == (lGroup[i].lv + 1); });
                if (inBmg == null)
                {
                    inBmg = lGroup[i];
                }
            }
            int intype = 0;
            string[] counterpart;
            int mid;
            int num;
            User_monster um;
            for (int j = 0; j < inBmg.monsterArr.Length; j++)
            {
                // Each monsterArr entry reads as "prefix_mid:num", for example "mo_12:3": monster
                // 12, three needed. It counts as met when the user owns at least num.
                counterpart = StringExtensions.ToArray(inBmg.monsterArr[j], ':', true, true);
                mid = int.Parse(StringExtensions.ToArray(counterpart[0], '_', true, true)[1]);
                num = int.Parse(counterpart[1]);
                um = DataPort.monsterC.GetMonsterBuyMid(mid);
                if (um != null && um.num >= num)
                {
                    intype++;
                }
            }
            if (intype == inBmg.monsterArr.Length)
            {
                if (type == 0)
                {
                    type = 2;
                    return true;
                }
                else
                {
                    type = 3;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns 0 for an unknown gid or unmet needs on an inactive group; 1 for active with
    /// next-level needs unmet; 2 for inactive with needs met; 3 for active with next-level needs
    /// met; and 4 for an active top group. Example: active, not top, next level needs "mo_5:2" and
    /// the user owns 3 → 3.
    /// </summary>
    public int GetGroupStatus(int gid)
    {
        int type = 0;

        Base_monster_group bd = listBaseGroup.Find((p)=>p.id == gid);
        if (bd == null)
        {
            return 0;
        }
        User_monster_copy copy = GetCopyBuyChapter(bd.chapter);
        Base_monster_group bmg = bd;
            // copy can be null when the chapter has no loaded copy; the group is then handled as
            // inactive.
            if (copy!=null&&copy.ActivBuyGID(gid))
            {
                type = 1;
            }
            if (type == 1)
            {
                if (bd.istop)
                {
                    type = 4;
                    return type;
                }
                bmg = listBaseGroup.Find((p) => { return p.chapter == bd.chapter && p.type == bd.type && p.lv == (bd.lv + 1); });
                if (bmg == null)
                {
                    bmg = bd;
                }
            }
            int intype = 0;
            string[] counterpart;
            int mid;
            int num;
            User_monster um;
            for (int j = 0; j < bmg.monsterArr.Length; j++)
            {
                counterpart = StringExtensions.ToArray(bmg.monsterArr[j], ':', true, true);
                mid = int.Parse(StringExtensions.ToArray(counterpart[0], '_', true, true)[1]);
                num = int.Parse(counterpart[1]);
                um = DataPort.monsterC.GetMonsterBuyMid(mid);
                if (um != null && um.num >= num)
                {
                    intype++;
                }
            }
            if (intype == bmg.monsterArr.Length)
            {
                if (type == 0)
                {
                    type = 2;
                }
                else
                {
                    type = 3;
                }
            }
        return type;
    }

    /// <summary>
    /// 获得所有怪物卡牌
    /// </summary>
    /// <returns></returns>
    public List<User_monster_copy> GetCopyAll()
    {
        // Returns the internal list, not a copy.
        return queue;
    }

    public User_monster_copy GetCopyBuyID(int _cid)
    {
        // Searches from the end, so if two copies share a cid the later one wins.
        for (int i = queue.Count - 1; i >= 0; i--)
        {
            if (queue[i].cid == _cid)
            {
                return queue[i];
            }
        }
        return null;
    }

    public bool isOpenCopyID(int cid)
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].cid == cid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches on both chapter and type; type defaults to 1.
    /// </summary>
    public bool isOpenChapterID(int cid,int copyType = 1)
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].chapter == cid&&queue[i].type == copyType)
            {
                return true;
            }
        }
        return false;
    }

    public User_monster_copy GetCopyBuyChapter(int chapter)
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].chapter == chapter)
            {
                return queue[i];
            }
        }
        return null;
    }

    /// <summary>
    /// For each copy, active groups are summed per chapter into role or card totals depending on
    /// isRole. The count of max-level groups per chapter is also recorded. With IsPlayer true a
    /// cached selfPro is returned whatever list is passed.
    /// </summary>
    public Property[] PropertyMonster(List<User_monster_copy> _listCopy, bool IsPlayer = false)
    {
        if (selfPro != null && IsPlayer)
        {
            return selfPro;
        }
        List<Base_monster_group> roleMonstetGroup = new List<Base_monster_group>();
        List<Base_monster_group> listMonstetGroup = new List<Base_monster_group>();
        int roleNum = 0; int num = 0;
        Dictionary<int, Property> roleProtDic = new Dictionary<int, Property>();
        Dictionary<int, Property> monsterProtDic = new Dictionary<int, Property>();

        Dictionary<int, int> chapterMaxNumDic = new Dictionary<int, int>();

        Property prot;

        for (int i = 0; i < _listCopy.Count; i++)
        {
            roleMonstetGroup = _listCopy[i].getActivBaseGroup();   //激活代表数量
            listMonstetGroup = _listCopy[i].GetMaxLvBuyGroup();    //最高级  
            //建立主角属性
            if (roleMonstetGroup != null && roleMonstetGroup.Count > 0)
            {
                roleNum = roleMonstetGroup.Count;
                for (int j = 0; j < roleMonstetGroup.Count; j++)
                {
                    prot = roleMonstetGroup[j].GetProperty;
                    if (roleMonstetGroup[j].isRole)
                    {
                        if (roleProtDic.ContainsKey(roleMonstetGroup[j].chapter))
                        {
                            roleProtDic[roleMonstetGroup[j].chapter] += prot;
                        }
                        else
                        {
                            roleProtDic.Add(roleMonstetGroup[j].chapter, prot);
                        }
                    }
                    else
                    {
                        if (monsterProtDic.ContainsKey(roleMonstetGroup[j].chapter))
                        {
                            monsterProtDic[roleMonstetGroup[j].chapter] += prot;
                        }
                        else
                        {
                            monsterProtDic.Add(roleMonstetGroup[j].chapter, prot);
                        }
                    }
                }
            }
            //建立首闯属性
            if (listMonstetGroup != null && listMonstetGroup.Count > 0)
            {
                num = listMonstetGroup.Count;
                if (chapterMaxNumDic.ContainsKey(_listCopy[i].chapter))
                {
                    chapterMaxNumDic[_listCopy[i].chapter] = num;
                }
                else
                {
                    chapterMaxNumDic.Add(listMonstetGroup[0].chapter, num);
                }
            }
        }


        List<Base_monster_copy_pro> listPro = new List<Base_monster_copy_pro>();
        // Reads only rows the database filter "maxNum>0" allows. For each chapter it keeps the row
        // with the largest maxNum that the chapter's max-level group count reaches. For example,
        // with 5 groups and rows of maxNum 3 and 6, the row with 3 is used.
        listPro = Singleton.Instance.DBH.SelectDB<Base_monster_copy_pro>("base_monster_copy_pro", "maxNum>0", string.Empty);
        Dictionary<int, Base_monster_copy_pro> chapterProDic = new Dictionary<int, Base_monster_copy_pro>();
        for (int i = 0; i < listPro.Count; i++)   //建立首闯属性系数
        {
            if (chapterMaxNumDic.ContainsKey(listPro[i].chapter) && chapterMaxNumDic[listPro[i].chapter] >= listPro[i].maxNum)
            {
                if (chapterProDic.ContainsKey(listPro[i].chapter))  //取最大系数（话说一般就算有几套系数给的系数也一样）
                {
                    if (chapterProDic[listPro[i].chapter].maxNum < listPro[i].maxNum)
                    {
                        chapterProDic[listPro[i].chapter] = listPro[i];
                    }
                }
                else
                {
                    chapterProDic.Add(listPro[i].chapter, listPro[i]);
                }
            }
        }

        Property _role = new Property();   //合并主角属性
        Property _monster = new Property();//合并卡牌属性
        foreach (int key in roleProtDic.Keys)
        {
            if (chapterProDic.ContainsKey(key))
            {
                // Chapters with a qualifying coefficient row have their total multiplied by that
                // row's property; the rest are added unscaled.
                _role += roleProtDic[key] * chapterProDic[key].GetProperty;
            }
            else
            {
                _role += roleProtDic[key];
            }
        }
        foreach (int key in monsterProtDic.Keys)
        {
            if (chapterProDic.ContainsKey(key))
            {
                _monster += monsterProtDic[key] * chapterProDic[key].GetProperty;
            }
            else
            {
                _monster += monsterProtDic[key];
            }
        }
        Property[] proArr = new Property[] { _role, _monster };
        if (IsPlayer)
        {
            selfPro = proArr;
        }
        return proArr;
    }

    /// <summary>
    /// 返回数量和总数量
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public int[] GetGroupNumBuyChapter(int chapter)
    {
        User_monster_copy copy = GetCopyBuyChapter(chapter);
        if (copy != null)
        {
            return copy.ActivNumAndMax();
        }
        // A missing chapter yields {0, 0}.
        return new int[2];
    }

    /// <summary>
    /// 当前关卡
    /// </summary>
    /// <returns></returns>
    public User_monster_copy getLastCopy()
    {
        // Returns the copy with the highest chapter; on a tie the first one in queue wins, and an
        // empty queue gives null.
        User_monster_copy copy = null;
        for (int i = 0; i < queue.Count; i++)
        {
            if (copy == null || (copy != null && copy.chapter < queue[i].chapter))
            {
                copy = queue[i];
            }
        }
        return copy;
    }

    public User_monster_copy getLastOpenCopy()
    {
        User_monster_copy copy = null;
        for (int i = 0; i < queue.Count; i++)
        {
            // Walks queue in stored order and moves to each higher chapter while DataPort.copy
            // reports it passed for type 1. It stops at the first higher chapter that is not
            // passed, so the result depends on queue order.
            if (copy == null || (copy != null && copy.chapter < queue[i].chapter))
            {
                if (DataPort.copy.isPassChapterID(queue[i].chapter, 1))
                {
                    copy = queue[i];
                }
                else
                {
                    break;
                }

            }
        }
        // Falls back to the first stored copy when no chapter qualifies, which needs queue to be
        // non-empty.
        if (copy == null)
        {
            copy = queue[0];
        }
        return copy;
    }

    /// <summary>
    /// 是否足够升级
    /// </summary>
    /// <param name="mid"></param>
    /// <returns></returns>
    public bool IsAdequate(int mid)
    {
        User_monster m = userMonster.Find((p) => { return p.mid == mid; });
        //n:store:已经拥有的卡牌数量
        int n = 0;
        if (m != null)
        {
            n = m.num;
        }
        //o:monsterSet:玩家需要的卡牌数量
        List<Base_monster_group> comoundmeta = new List<Base_monster_group>();
        List<Base_monster_group> oncemeta = new List<Base_monster_group>();
        List<Base_monster_group> nextmeta = new List<Base_monster_group>();
        int type = 0;
        int lv = 0;

        // For each copy, every gid entry "type:lv" selects that chapter's groups of the same type
        // at higher levels. Their needs for "mo_" + mid are added up as the count still required.
        for (int x = 0; x < queue.Count; x++)  //每一关
        {
            comoundmeta = listBaseGroup.FindAll((p) => { return p.chapter == queue[x].chapter; });
            for (int i = 0; i < queue[x].gid.Length; i++)   //已经激活卡牌  拿出组
            {
                string[] temp = StringExtensions.ToArray(queue[x].gid[i], ':', true, true);
                type = int.Parse(temp[0].ToString());
                lv = int.Parse(temp[1].ToString());
                oncemeta = comoundmeta.FindAll((p) => { return p.type == type && p.lv > lv; });
                if (oncemeta.Count > 0)
                {
                    nextmeta.AddRange(oncemeta);
                }
            }
        }
        //最终夜不用的卡牌数量 
        int lastN = 0;
        if (nextmeta.Count > 0)
        {
            string[] csf;

            for (int i = 0; i < nextmeta.Count; i++)
            {
                for (int j = 0; j < nextmeta[i].monsterArr.Length; j++)
                {
                    //传过来的参数是数组:因为关键的部分是MonsterArr上的 一个变量
                    csf = StringExtensions.ToArray(nextmeta[i].monsterArr[j], ':', true, true);

                    if (csf[0].Equals("mo_" + mid))
                    {
                        lastN += int.Parse(csf[1].ToString());
                    }
                }
            }
        }
        // Example: gid "2:1" with levels 2 and 3 of type 2 needing "mo_7:2" and "mo_7:3" gives
        // lastN = 5, so owning 5 or more of monster 7 returns true.
        if (lastN <= n)
        {
            return true;
        }
        return false;
    }

    public List<Base_monster_group> listBaseGroup
    {
        get
        {
            if (_baseGroup == null)
            {
                // The where argument "1" is passed to SelectDB as the filter, as with the other
                // monster tables.
                _baseGroup = Singleton.Instance.DBH.SelectDB<Base_monster_group>("base_monster_group", "1", string.Empty);

            }
            return _baseGroup;
        }
    }

    public List<Base_monster> listBaseMonster
    {
        get
        {
            if (_baseMonster == null)
            {
                _baseMonster = Singleton.Instance.DBH.SelectDB<Base_monster>("base_monster", "1", string.Empty);
            }
            return _baseMonster;
        }
    }

    public List<Base_monster_group> GetBaseGroupBuyChapter(int chapter)
    {
        // FindAll builds a new list, so clearBaseList does not empty lists already returned here.
        List<Base_monster_group> list = listBaseGroup.FindAll((p) => { return p.chapter == chapter; });
        return list;
    }


    public List<Base_monster_copy> listBaseCopy
    {
        get
        {
            if (_baseCopy == null)
            {
                _baseCopy = Singleton.Instance.DBH.SelectDB<Base_monster_copy>("base_monster_copy", "1", string.Empty);
            }
            return _baseCopy;
        }
    }

    public List<Base_monster_copy> GetBaseCopyBuyChapter(int chapter)
    {
        // Copies are matched on their part field against chapter.
        List<Base_monster_copy> list = listBaseCopy.FindAll((p) => { return p.part == chapter; });
        return list;
    }

    public List<Base_monster_collect> listBaseCollect
    {
        get
        {
            if (_baseCollectList == null)
            {
                _baseCollectList = Singleton.Instance.DBH.SelectDB<Base_monster_collect>("base_monster_collect", "1", string.Empty);
            }
            return _baseCollectList;
        }
    }

    /// <summary>
    /// Clears the lists in place before dropping them, so a list previously obtained from a getter
    /// also becomes empty. The next access reloads each table.
    /// </summary>
    public void clearBaseList()
    {
        if (_baseCopy != null)
        {
            _baseCopy.Clear();
        }
        if (_baseGroup != null)
        {
            _baseGroup.Clear();
        }
        if (_baseMonster != null)
        {
            _baseMonster.Clear();
        }
        if (_baseCollectList != null)
        {
            _baseCollectList.Clear();
        }

        _baseCopy = null;
        _baseGroup = null;
        _baseMonster = null;
        _baseCollectList = null;
    }

}
