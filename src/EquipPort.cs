/*
 * Holds the player's equipment from server JSON and answers equipment questions against lazily
 * loaded base tables for rise, level, exp, refine and equip. Each record must pass checks on
 * level, rise level and equip id before it is added, updated or removed, and one OnValueChange
 * fires after the whole batch. Lookups filter the insertion-ordered list. The check methods
 * combine base table rows with player counts fetched through DataPort for items, gems and users to
 * decide upgrade, rise, breakthrough and strengthen prompts. Destroy empties every cached table,
 * so the next property read reloads it.
 */
using System;
using System.Collections.Generic;

public class EquipPort
{
    /// <summary>
    /// Fired once per Load call, after every record in the batch is processed, not once per record.
    /// </summary>
    public Action OnValueChange;

	/// <summary>
	/// Holds the same User_equip objects as queue, in arrival order; each add and remove touches
	/// both collections so they stay in step.
	/// </summary>
	public List<User_equip> queueNotSort = new List<User_equip>();
	public Dictionary<int, User_equip> queue = new Dictionary<int, User_equip>();

    private List<Base_equip_rise> listBaseEquipRise;
    private List<Base_equip_lv> listBaseEquipLv;
    private List<Base_equip_exp> listBaseEquipExp;
    private List<Base_equip_refine> listBaseEquipRefine;
    private List<Base_equip> listBaseEquip;

    /// <summary>
    /// Parallel to equipNeedRange: entry i is the upper player level of a band, and the same index
    /// in equipNeedRange is the material count that band needs in IsEquipStrengthenMatEnough.
    /// </summary>
    private int[] equipLvRange = new int[] { 20, 30, 40, GameConfig.PET_LV_MAX };
    private int[] equipNeedRange = new int[] { 6, 12, 18, 24 };

    public void Load(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserEquip(jsonData[i]);
            }
        }
        else
        {
            AddUserEquip(jsonData);
        }
        if (OnValueChange != null)
        {
            OnValueChange();
        }
    }

    private void AddUserEquip(LitJson.JsonData jsonData)
    {
        int uid = (int)jsonData["id"];
        int eid = (int)jsonData["eid"];
        int riseLv = (int)jsonData["riselv"];
        int lv = (int)jsonData["lv"];
        // Records with lv 0 are skipped before any lookup, as are records whose riselv or eid has
        // no base table row; such records neither add, update nor remove anything.
        if (lv == 0) return;
        if (ListBaseEquipRise.FindIndex(d => d.lv == riseLv) == -1) return;
        if (ListBaseEquip.FindIndex(d => d.id == eid) == -1) return;

		if(queue.ContainsKey(uid)) {
			User_equip ue = queue[uid];
            // A "remove" key deletes a known equip from both collections; for an unknown uid the
            // key is not checked and a new entry is made.
            if (jsonData.Keys.Contains("remove"))
            {
                queue.Remove(uid);
                queueNotSort.Remove(ue);
            }
            else
            {
                ue.SetData(jsonData);
            }
		} else {
			User_equip ue = new User_equip(jsonData);
			queue.Add(uid, ue);
            queueNotSort.Add(ue);
		}
	}

    /// <summary>
    /// 获取玩家根据装备职业，装备类型，装备装配位置，分类的装备
    /// </summary>
    /// <param name="position">装备装配位置</param>
    /// <param name="career">装备职业</param>
    /// <param name="type">装备类型</param>
    public User_equip GetUserEquipList(int position, int career, int type)
    {
        // When several equips share the position, career and type, only the earliest added is
        // returned; null when none match.
        List<User_equip> curULE = queueNotSort.FindAll(e => (e.BaseEquip.career == career && e.BaseEquip.type == type && e.position == position));
        if (curULE.Count > 0)
        {
            return curULE[0];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 获取玩家根据不同职业和不同类型分类的装备
    /// </summary>
    public List<User_equip> GetUserEquipList(int career, int type, bool includeEquiped)
    {
        // With includeEquiped false only equips at position 0 pass, which is how this class treats
        // unworn pieces.
        return queueNotSort.FindAll(e => (e.BaseEquip.career == career && e.BaseEquip.type == type) && (includeEquiped ? true : e.position == 0));
    }
    /// <summary>
    /// 获取玩家根据装备装配位置分类的装备
    /// </summary>
    public List<User_equip> GetUserEquipList(int position)
    {
        return queueNotSort.FindAll(e => e.position == position);
    }
    /// <summary>
    /// 遍历得到玩家所有的装备
    /// </summary>
    public List<User_equip> GetAllUserEquip()
    {
        // Returns the live list, not a copy.
        return queueNotSort;
    }

    /// <summary>
    /// 获取根据战斗力排序后的装备
    /// </summary>
    public List<User_equip> GetUserEqlipListOrderByFightPower(int career, int type, bool includeEquiped)
    {
        List<User_equip> list = GetUserEquipList(career, type, includeEquiped);
        // Sorts the fresh list from FindAll by descending SortOrder, so queueNotSort keeps its
        // order; e.g. SortOrder 5, 9, 7 gives 9, 7, 5.
        list.Sort(delegate(User_equip x, User_equip y)
        {
            int a = x.SortOrder;
            return y.SortOrder.CompareTo(a);
        });
        return list;
    }

    public User_equip GetMostPowerfulEquip(int career, int type, bool includeEquiped = true)
    {
        List<User_equip> list = GetUserEqlipListOrderByFightPower(career, type, includeEquiped);
        if (list.Count > 0)
        {
            // Head of the descending sort; List.Sort is unstable, so among equal SortOrder values
            // no particular one is promised.
            return list[0];
        }
        return null;
    }

    public Property BaseProperty(Base_equip baseEquip , int _lv = 1 )
    {
        Property property = null;
        Base_equip eBase = baseEquip;
        Property pNext = new Property(eBase);
        // A Property is built from the base equip and then passed to Formula_equipProperty with
        // level _lv, which defaults to 1.
        property = Formula.Formula_equipProperty(pNext , _lv );
        return property;
    }
    public string BasePropertyStr(Base_equip baseEquip, int _lv = 1)
    {
        string[] strPro = BaseProperty(baseEquip , _lv ).ToStringArray(":", false);
        return strPro.ToString("\n");
    }

    /// <summary>
    /// 获取装备的lv 与rank的联系
    /// </summary>
    public User_equip GetLowLevelEquip(List<User_equip> list, int type = 0)
    {
        if (list.Count == 0) return null;
        List<User_equip> queuelv = new List<User_equip>();
        // Works on a copy so the order of the caller's list is untouched.
        queuelv.AddRange(list);
        queuelv.Sort(delegate(User_equip x, User_equip y)
        {
            // type 0 sorts ascending by lv and any other value sorts by rank, so the first element
            // is the lowest by that measure.
            return (type == 0) ? (x.lv.CompareTo(y.lv)) : (x.rank.CompareTo(y.rank));
        });
        return queuelv[0];
    }

    public bool IsEquipMatrialAllEnough(User_equip ue)
    {
        if (ue == null)
        {
            return false;
        }
        Base_equip_rise BaseEquipRise = ListBaseEquipRise.Find(d => d.lv == ue.riselv);
        if (BaseEquipRise != null)
        {
            // A rise row with empty props yields false here; IsCanRiseEquip also refuses such
            // rows.
            if (BaseEquipRise.props == string.Empty) return false;

            // props is a comma separated list of requirements, each checked by
            // IsEquipMatrialEnough; the first shortfall ends the check.
            string[] needItems = BaseEquipRise.props.ToArray(',', true, true);
            for (int i = 0; i < needItems.Length; i++)
            {
                if (!IsEquipMatrialEnough(needItems[i])) return false;
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsEquipMatrialEnough(string value)
    {
        // An empty entry counts as met.
        if (value == string.Empty) return true;

        // Expects "type_id:count"; e.g. "i_7:3" is met when bag item 7 has num 3 or more. Only
        // type "i" is checked against the bag; every other type returns false.
        string[] curItemInfo = value.ToArray(':', true, true);
        string[] curIdInfo = curItemInfo[0].ToArray('_', true, true);
        string curType = curIdInfo[0];
        string curMid = curIdInfo[1];
        int curUse = Convert.ToInt32(curItemInfo[1]);

        if (curType == "i")
        {
            User_item ui = DataPort.item.GetUserBag(Convert.ToInt32(curMid));
            if (ui != null && ui.num >= curUse)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsCanBreakThroughEquip(User_equip ue)
    {
        if (ue == null)
        {
            return false;
        }
        // Breakthrough needs a refine row for the next rank at the equip's quality, and energy is
        // then compared with the exp of the row for the current rank. Example: at rank 2, with a
        // rank 3 row present and the rank 2 row's exp at 100, energy of 100 or more returns true.
        Base_equip_refine ber = ListBaseEquipRefine.Find(d => (d.quality == ue.BaseEquip.quality) && (d.rank == ue.rank + 1));
        if (ber != null)
        {
            Base_equip_refine tempBer = ListBaseEquipRefine.Find(d => (d.quality == ue.BaseEquip.quality) && (d.rank == ue.rank));
            double tmepExp = tempBer.exp;
            if (ue.energy >= tmepExp)
            {
                return true;
            }
        }
        else
        {
            return false;
        }
        return false;
    }  

    public bool IsCanRiseEquip(User_equip ue)
    {
        if (ue == null)
        {
            return false;
        }
        Base_equip_rise ber = ListBaseEquipRise.Find(d => (d.lv == ue.riselv));
        if (ber != null)
        {
            // Rise is possible only when the row for the current riselv lists materials and lv has
            // reached that row's max; material counts are left to IsEquipMatrialAllEnough.
            if (string.IsNullOrEmpty (ber.props) )
            {
                return false;
            }

            if (ue.lv >= ber.max)
            {
                return true;
            }
            return false;
        }
        return false;
    }


    public int CompareToEquipExp(User_equip left , User_equip right )
    {
        int result = left.TotalExp - right.TotalExp;
        // Reduces the exp difference to -1, 0 or 1 with the larger TotalExp first, so as a sort
        // comparison it orders by descending total exp; e.g. 300 against 200 gives -1.
        return result > 0 ? -1 : (result == 0 ? 0 : 1);
    }
        

    public int GetEquipExp(User_equip ue)
    {
        int exp = 0;
        // Total exp adds every exp table row below the current level, then the exp inside this
        // level and the base equip's exp. Example: lv 3 with rows lv 1 = 10 and lv 2 = 20, ue.exp
        // 5 and base exp 50 gives 85.
        List<Base_equip_exp> lsbee = ListBaseEquipExp.FindAll(d => (d.lv < ue.lv));
        for (int i = 0; i < lsbee.Count; i++)
        {
            exp += lsbee[i].exp;
        }
        exp += ue.exp;
        exp += ue.BaseEquip.exp;
        return exp;
    }

    /// <summary>
    /// 精炼表
    /// </summary>
    public List<Base_equip_refine> ListBaseEquipRefine
    {
        get
        {
            // Each table property loads its rows from DBH on first read and caches them until
            // Destroy runs or the setter replaces them.
            if (listBaseEquipRefine == null)
            {
                listBaseEquipRefine = Singleton.Instance.DBH.SelectDB<Base_equip_refine>("base_equip_refine", string.Empty, string.Empty);
            }
            return listBaseEquipRefine;
        }
        set { listBaseEquipRefine = value; }
    }

    public List<Base_equip> ListBaseEquip
    {
        get
        {
            if (listBaseEquip == null)
            {
                listBaseEquip = Singleton.Instance.DBH.SelectDB<Base_equip>("base_equip", string.Empty, string.Empty);
            }
            return listBaseEquip;
        }
        set { listBaseEquip = value; }
    }

    /// <summary>
    /// 装备阶级
    /// </summary>
    public List<Base_equip_rise> ListBaseEquipRise
    {
        get
        {
            if (listBaseEquipRise == null)
            {
                listBaseEquipRise = Singleton.Instance.DBH.SelectDB<Base_equip_rise>("base_equip_rise", string.Empty, string.Empty);
            }
            return listBaseEquipRise;
        }
        set { listBaseEquipRise = value; }
    }

    /// <summary>
    /// 装备强化经验表
    /// </summary>
    public List<Base_equip_exp> ListBaseEquipExp
    {
        get
        {
            if (listBaseEquipExp == null)
            {
                listBaseEquipExp = Singleton.Instance.DBH.SelectDB<Base_equip_exp>("base_equip_exp", string.Empty, string.Empty);
            }
            return listBaseEquipExp;
        }
        set { listBaseEquipExp = value; }
    }

    public List<Base_equip_lv> ListBaseEquipLv
    {
        get
        {
            if (listBaseEquipLv == null)
            {
                listBaseEquipLv = Singleton.Instance.DBH.SelectDB<Base_equip_lv>("base_equip_lv", string.Empty, string.Empty);
            }
            return listBaseEquipLv;
        }
        set { listBaseEquipLv = value; }
    }

    /// <summary>
    /// 装备是否还可以镶嵌宝石
    /// </summary>
    public bool IsEquipHasSlotEmpty(User_equip ue)
    {
        return ue.HasEmptySlot();
    }

    public void Destroy()
    {
        // Clear empties the list objects themselves, so a caller still holding a list from these
        // properties sees it empty as well.
        if (listBaseEquipExp != null) listBaseEquipExp.Clear();
        listBaseEquipExp = null;

        if (listBaseEquipLv != null) listBaseEquipLv.Clear();
        listBaseEquipLv = null;

        if (listBaseEquipRise != null) listBaseEquipRise.Clear();
        listBaseEquipRise = null;

        if (listBaseEquip != null) listBaseEquip.Clear();
        listBaseEquip = null;

        if (listBaseEquipRefine != null) listBaseEquipRefine.Clear();
        listBaseEquipRefine = null;

        // Listeners are dropped too; the player equipment collections are left as they are.
        OnValueChange = null;
    }

    /// <summary>
    /// 根据当前装备的品质查询仓库里还有没有比较好的可以使用的装备
    /// </summary>
    /// <param name="ue">当前装备</param>
    public bool IsHasMostPowerEquipCanDress(User_equip ue)
    {
        // Looks only at unworn equips of the same career and type, through DataPort.equip rather
        // than this instance; any one of higher quality gives true.
        List<User_equip> lst = DataPort.equip.GetUserEquipList(ue.BaseEquip.career, ue.BaseEquip.type , false );
        if (lst != null && lst.FindIndex(d => d.BaseEquip.quality > ue.BaseEquip.quality) != -1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查槽位，是否还有可以升级的宝石  用来显示槽位的小红点
    /// </summary>
    public bool IsEquipSlotCanUpgrade(User_equip ue, User_gem ug)
    {
        if (ue == null || ug == null)
        {
            return false;
        }

        bool tf = false;
        // A gem with nextStoneID 0 has no next stone, so the slot cannot upgrade.
        if (ug.BaseGem.nextStoneID == 0)
        {
            return tf;
        }
        List<User_gem> curUserGemList = DataPort.gem.GetAllUserGem();
        // Any owned gem of the same type at a higher level with a positive count makes the slot
        // upgradable at once.
        List<User_gem> canUpgradeGemList = curUserGemList.FindAll(d => (d.BaseGem.type == ug.BaseGem.type && d.BaseGem.lv > ug.BaseGem.lv && d.num > 0));
        if (canUpgradeGemList.Count <= 0)
        {
            User_gem nextLvUG = curUserGemList.Find(d => (d.BaseGem.lv == ug.BaseGem.lv && d.BaseGem.type == ug.BaseGem.type));
            if (nextLvUG != null)
            {
                // Otherwise the owned stock of the same gem plus the socketed one must reach 3;
                // e.g. num 2 gives 3 and true, num 1 gives false.
                if ((nextLvUG.num + 1) >= 3)
                {
                    tf = true;
                }
            }
            return tf;
        }
        tf = true;
        return tf;
    }

    public bool IsEquipStrengthenMatEnough()
    {
        User user = DataPort.user.GetUser();

        // The level band loop always overwrites this start value, because the four branches
        // together cover every level. Example: user level 25 fails the first branch, matches the
        // second (over 20, at most 30) and needs 12.
        int needNum = 1;
        // The final branch covers every level above the previous bound, so levels above 40 need 24.
        for (int i = 0; i < equipLvRange.Length; i++)
        {
            if (i == 0)
            {
                if (user.lv <= equipLvRange[0])
                {
                    needNum = equipNeedRange[i];
                }
            }
            else if (i == equipLvRange.Length - 1)
            {
                if (user.lv > equipLvRange[i - 1])
                {
                    needNum = equipNeedRange[i];
                }
            }
            else
            {
                if (user.lv > equipLvRange[i - 1] && user.lv <= equipLvRange[i])
                {
                    needNum = equipNeedRange[i];
                }
            }
        }

		int totalNum = 0;
		// 护符不足的情况下，可以用装备，只要数量符合，厉害的可以将弱的强化成强的 
		List<User_item> curItemList = DataPort.item.GetAllEquipBalls().FindAll(d => d.num > 0);
        if (curItemList.Count > 0)
        {
            foreach (User_item ui in curItemList)
            {
                totalNum += ui.num;
                if (totalNum >= needNum) return true;
            }
        }

        // Unworn equips with a positive num then add to the same total; e.g. needNum 12 with balls
        // of 5 and 4 gives 9, and one unworn equip of num 3 brings it to 12 and true.
        List<User_equip> curUserEquipList = DataPort.equip.GetUserEquipList(0).FindAll (d=>d.num > 0);
        if (curUserEquipList.Count == 0) {
            return false;
        }
        foreach (User_equip ue in curUserEquipList)
        {
            totalNum += ue.num;
            if (totalNum >= needNum) return true;
        }
        return false;
    }        
}
