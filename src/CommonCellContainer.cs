/*
 * Holds a single pooled CommonCell under a container and defines CommonCellData, the display
 * record the cell draws. CommonCellData is filled either field by field or from a source object.
 * The constructor reads per-instance values such as level, count and phase from user-owned
 * records. SetUpFromBaseData then copies the icon bundle, picture, quality, name and an award key
 * from the matching base record. A string source is parsed as an award code: Award2Dict splits it
 * into type, id, optional extra and count, SystemType2Id maps bare resource names to ids, and
 * Award2BaseData finds the base record that feeds SetUpFromBaseData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CommonCellContainer : MonoBehaviour
{
	private CommonCell commonCell = null;
	private CommonCellData commonCellData;
	/// <summary>
	/// The cell is created on the first call only; later calls just replace its data, and the Data
	/// setter redraws it.
	/// </summary>
	public void SetContent(CommonCellData _commonCellData)
	{
		commonCellData = _commonCellData;
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(this.transform);
		}
		commonCell.Data = commonCellData;
	}
	/// <summary>
	/// Clear resets the cell and hands it back to the pool so it can be reused; the reference is
	/// dropped in either case.
	/// </summary>
	void OnDestroy()
	{
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}
}
/// <summary>
/// A flat display record for one cell; originData keeps the source object, so a click can show its
/// details and pets can be recognised when stars are drawn.
/// </summary>
[Serializable]
public class CommonCellData
{
	#region
	public string urlPic = string.Empty;
	public string urlPicBundle = string.Empty;
	public string name = string.Empty;
	public string info = string.Empty;
	public string strType = string.Empty;
	public string award = string.Empty;
	#endregion

	#region int
	public int num = 0;
	public int lv = 0;
	public int phase = 0;
	public int star= 0;
	public int grow= 0;
	public int starPhase = 0;
	public int quality = 0;
	public int grade = 0;
	public int baseId = 0;
	public int rise = 0;
	public int vip = 0;
	#endregion

	#region bool
	/**是否为升星材料*/
	public bool riseStone = false;
	/** 是否是碎片*/
	public bool fragment = false;
    /**没有number*/
    public bool hideNum = false;
	/**没有lv只显示 */
    public bool hideLv = false;
    /**不飙排星 */
    public bool isHideStar = false;
	#endregion

	#region object
	public object originData;
	#endregion


	public CommonCellData()
	{
	}

	/// <summary>
	/// Dispatch compares exact runtime types, so a subclass of any listed type falls through to the
	/// last branch and is treated as base data. data must be non-null, because GetType on null
	/// throws NullReferenceException. _num is used only in that last branch, since user records
	/// carry their own count.
	/// </summary>
	public CommonCellData(object data, int _num = 0)
	{
		originData = data;
		if (data.GetType() == typeof(User_pet))
		{
			User_pet user_Pet = data as User_pet;
			lv = user_Pet.lv;
			star = user_Pet.BGrow.star;
			grow = user_Pet.grow;
			// starPhase is 0 for growth phase 2 or lower and 1 above that. The picture suffix
			// starts at phase 2, so phase 3 turns urlPic "x" into "x_3".
			starPhase = user_Pet.BGrow.phase <= 2 ? 0 : 1;
			hideNum = true;
			SetUpFromBaseData(user_Pet.BasePet);
			// The suffix is added after SetUpFromBaseData, because that call sets urlPic and would
			// overwrite it.
			if (user_Pet.BGrow.phase > 1)
			{
				urlPic = urlPic + "_" + user_Pet.BGrow.phase;
			}
		}
		else if (data.GetType() == typeof(User_equip))
		{
			User_equip equip = data as User_equip;
            lv = equip.lv;
            phase = equip.rank;
			rise = equip.riselv;
            num = equip.num;
			hideNum = equip.position <= 0 ? false : true;
            SetUpFromBaseData(equip.BaseEquip);
		}
		else if (data.GetType() == typeof(User_item))
		{
			User_item item = data as User_item;
			num = item.num;
            SetUpFromBaseData(item.BaseItem);
		}
		else if (data.GetType() == typeof(User_gem))
		{
			User_gem gem = data as User_gem;
			num = gem.num;
            SetUpFromBaseData(gem.BaseGem);
		}
		else if (data.GetType() == typeof(User_dress))
		{
			User_dress dress = data as User_dress;
			// Dress and ride records carry no count, so the count is fixed at 1.
			num = 1;
            SetUpFromBaseData(dress.BaseDress);
		}
		else if (data.GetType() == typeof(User_ride))
		{
			User_ride ride = data as User_ride;
			num = 1;
			this.lv = (int)ride.lv;
            SetUpFromBaseData(ride.BaseRide);
		}
		else if (data.GetType() == typeof(User_rune))
		{
			User_rune rune = data as User_rune;
			num = rune.num;
            SetUpFromBaseData(rune.BaseRune);
		}
		else if (data.GetType() == typeof(User_monster))
		{
			User_monster monster = data as User_monster;
			num = monster.num;
            SetUpFromBaseData(monster.baseData);
		}
		else if (data.GetType() == typeof(User_plan_egg_item))
		{
			User_plan_egg_item egg = data as User_plan_egg_item;
			num = egg.num;
            SetUpFromBaseData(egg.BaseData);
		}
		else if(data.GetType() == typeof(string))
		{
            SetUpFromString(data as string);
		}
		else
		{
            num = _num;
            SetUpFromBaseData(data);
		}
	}
    /// <summary>
    /// Null returns with no changes. Each base type sets its icon bundle and an award key of prefix
    /// plus id, so a Base_equip with id 42 gives "e_42"; the prefixes match type codes that
    /// Award2BaseData accepts.
    /// </summary>
    private void SetUpFromBaseData(object data)
    {
        if (data == null)
        {
            return;
        }
        if (data.GetType() == typeof(Base_pet))
        {
			Base_pet pet = data as Base_pet;
			urlPicBundle = "icon/head";
            urlPic = pet.urlPic;
            quality = pet.quality;
            grade = 0;
            name = pet.name;
            info = pet.info;
			baseId = pet.id;
            award = "p_"+ pet.id;
        }
        else if (data.GetType() == typeof(Base_enemy))
        {
            Base_enemy pet = (Base_enemy)data;
            urlPicBundle = "icon/head";
            urlPic = pet.urlPic;
            quality = pet.quality;
            grade = 0;
            name = pet.name;
            info = pet.info;
			baseId = pet.id;
            award = "p_"+pet.id;
        }
        else if (data.GetType() == typeof(Base_equip))
        {
			Base_equip equip = data as Base_equip;
			urlPicBundle = "icon/equip";
			urlPic = equip.urlPic;
			quality = equip.quality;
			grade = equip.grade;
			name = equip.name;
			info = equip.info;
			baseId = equip.id;
            award = "e_" + equip.id;
        }
        else if (data.GetType() == typeof(Base_item))
        {
			Base_item item = data as Base_item;
			urlPic = item.urlPic;
            // Item type 3 is flagged as a fragment and takes its icon from the equipment bundle;
            // types 5 and 7 set riseStone and hideNum, and every other type just uses the item
            // bundle.
            if (item.type == 3)
            {
                fragment = true;
				urlPicBundle = "icon/equip";
            }
            else if (item.type == 5)
            {
				riseStone = true;
				urlPicBundle = "icon/item";
            }
            else if (item.type == 7)
            {
                hideNum = true;
				urlPicBundle = "icon/item";
            }
			else
			{
				urlPicBundle = "icon/item";
			}
			quality = item.quality;
			grade = 0;
			name = item.name;
			info = item.info;
			baseId = item.id;
            award = "i_" + item.id;
        }
        else if (data.GetType() == typeof(Base_gem))
        {
			Base_gem gem = data as Base_gem;
			urlPicBundle = "icon/gem";
			urlPic = gem.urlPic;
			quality = gem.quality;
			grade = 0;
			name = gem.name;
			info = gem.info;
			baseId = gem.id;
            award = "g_" + gem.id;
        }
        else if (data.GetType() == typeof(Base_dress))
        {
			Base_dress dress = data as Base_dress;
			urlPicBundle = "icon/dress";
			urlPic = dress.urlPic;
			quality = dress.quality;
			name = dress.name;
			info = dress.info;
			baseId = dress.id;
			award = "d_" + dress.id;
        }
        else if (data.GetType() == typeof(Base_ride))
        {
			Base_ride ride = data as Base_ride;
			urlPicBundle = "icon/ride";
			urlPic = ride.urlPic;
			quality = ride.quality;
			name = ride.name;
			info = ride.info;
			baseId = ride.id;
			award = "r_" + ride.id;
        }
        if (data.GetType() == typeof(Base_monster))
        {
            Base_monster monster = (Base_monster)data;
			urlPicBundle = "icon/head";
            urlPic = monster.urlPic;
            grade = 0;
            quality = monster.quality;
            name = monster.name;
            info = monster.info;
			baseId = monster.id;
            award = "mo_"+monster.id;
        }
        else if (data.GetType() == typeof(Base_rune))
        {
            Base_rune item_Rune = (Base_rune)data;
            urlPicBundle = "icon/rune";
            urlPic = item_Rune.urlPic;
            quality = item_Rune.quality;
            name = item_Rune.name;
            info = item_Rune.info;
			baseId = item_Rune.id;
            award = "f_"+item_Rune.id;
        }
        else if (data.GetType() == typeof(Base_plan_egg_item))
        {
            Base_plan_egg_item egg = (Base_plan_egg_item)data;
			urlPicBundle = "icon/egg";
            urlPic = egg.urlPic;
            quality = egg.quality;
            name = egg.name;
            info = egg.info;
			baseId = egg.id; 
			award = "ei_"+baseId;
        }
    }
	/// <summary>
	/// Fills the record from the base data an award code names. When Award2Dict returns null
	/// nothing changes here. Otherwise originData becomes the looked-up base record, possibly null,
	/// in place of the string.
	/// </summary>
	private void SetUpFromString(string award)
	{
		Dictionary<string ,string> dict = Award2Dict(award);
        object baseData = null;
		if (dict != null)
		{
            string type = dict["type"];
            // int.Parse throws FormatException when the id part, or the count part parsed later,
            // is not a number.
            int id = int.Parse(dict["id"]);
			strType = type;
			baseData = Award2BaseData(type, id);
            SetUpFromBaseData(baseData);
            originData = baseData;
			// For "p" and "pf", an extra part becomes a picture suffix, so "p_1001_2:1" shows
			// urlPic + "_2"; "pf" also marks the cell as a fragment.
			if (type == "pf")
			{
				if(dict.ContainsKey("ex"))
				{
					urlPic = urlPic + "_" + dict["ex"];
				}
				fragment = true;
			}
			else if (type == "p")
			{
				if(dict.ContainsKey("ex"))
				{
					urlPic = urlPic + "_" + dict["ex"];
				}
			}
            else if (type =="pool")
            {
                // Pool pictures are chosen only for counts 20 and 100; any other count shows the
                // 20 picture, so "pool:50" gives urlPic "pool20" while num stays 50.
                string order = dict["num"];
                switch (order)
                {
                    case "20":
                    case "100":
                        break;
                    default:
                        order = "20";
                        break;
                }
                urlPic = dict["type"].ToString() + order;
            }
			num = int.Parse(dict["num"]);
		}
	}
    /// <summary>
    /// Expects "type:num" or "type_id[_extra]:num"; any other number of colon-separated parts
    /// returns null. "gold:500" gives type gold, id 1 and num 500, "e_2001:3" gives type e, id 2001
    /// and num 3, and "p_1001_2:1" also adds extra 2.
    /// </summary>
    private Dictionary<string, string> Award2Dict(string awardString)
    {
        string[] array = StringExtensions.ToArray(awardString, ':',true);
        if (array.Length != 2)
        {
            return null;
        }
        Dictionary<string, string> result = new Dictionary<string, string>();
        string[] array1 = StringExtensions.ToArray(array[0], '_',true);
        if (array1.Length == 1)
        {
            if (array1[0] == "pool")
            {
                // For a bare "pool", the count also picks the pool id, so "pool:20" maps to 17002
                // and "pool:100" to 17001.
                if (array.Length == 2)
                {
                    result["id"] = SystemType2Id(array1[0], array[1]).ToString();
                }
                else
                {
                   result["id"] = SystemType2Id(array1[0]).ToString();
                }
            }
            else
            {
               result["id"] = SystemType2Id(array1[0]).ToString();
            }
        }
        else if (array1[0] == "ds")
        {
            // For "ds" codes, the player's career is used as an index into the
            // underscore-separated parts, so career 2 takes the third part as the id.
            result["id"] = array1[DataPort.user.Role.BasePet.career];
        }
        else if (array1.Length >= 2)
        {
            result["id"] = array1[1];
            if (array1.Length > 2)
            {
                result["ex"] = array1[2];
            }
        }
        result["num"] = array[1];
        result["type"] = array1[0];
        return result;
    }
    /// <summary>
    /// Maps bare resource names to item ids. Unknown names keep the default 1, "pf" uses the
    /// player's role id, and "pool" with a count other than 20 or 100 also stays 1.
    /// </summary>
    private int SystemType2Id(string type,string type2 = "")
    {
        int id = 1;
        switch (type)
        {
            case "gold":
                id = 1;
                break;
            case "spar":
                id = 2;
                break;
            case "honor":
                id = 3;
                break;
            case "exp":
                id = 4;
                break;
            case "action":
                id = 5;
                break;
            case "badge":
                id = 6;
                break;
            case "consCoin":
                id = 7;
                break;
            case "devote":
                id = 8;
                break;
            case "cristal":
                id = 9;
                break;
            case "pf":
                id = DataPort.user.data.roleId;
                break;
            case "gift":
                id = 10;
                break;
            case "food":
                id = 11;
                break;
            case "lively":
                id = 12;
                break;
            case "flower":
                id = 13;
                break;
            case "social":
                id = 14;
                break;
            case "gexp":
                id = 15;
                break;
            case "strength":
                id = 16;
                break;
            case "love":
                id = 17;
                break;
            case "mof":
                id = 18;
                break;
            case "pool":
                if (type2 != string.Empty)
                {
                    if (type2 == "20")
                    {
                        id = 17002;
                    }
                    if (type2 == "100")
                    {
                        id = 17001;
                    }
                }
                else
                {
                    id = 17001;
                }
                break;
            case "flock":
                id = 19;
                break;
            case "point":
                id = 20;
                break;
			case "pumpScore":
				id = 21;
				break;
            default:
                break;
        }
        return id;

    }
    /// <summary>
    /// 通过类型type和id获取某一类的基础数据片
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static object Award2BaseData(string type, int id)
    {
        // Resource names, "i" and "pool" all resolve through the item table, so the ids from
        // SystemType2Id index item base data. "sp" and unknown types return null, which
        // SetUpFromBaseData ignores.
        object result = null;
        switch (type)
        {
            case "gold":
            case "spar":
            case "honor":
            case "exp":
            case "action":
            case "badge":
            case "consCoin":
            case "devote":
            case "gexp":
            case "cristal":
            case "gift":
            case "food":
            case "lively":
            case "flower":
            case "social":
            case "strength":
            case "love":
            case "mof":
            case "flock":
			case "i":
			case "pool":
			case "point":
            case "pumpScore":
                result = DataPort.item.ListBaseItem.Find(d => { return d.id == id; }); ;
                break;
            case "e":
                result = DataPort.equip.ListBaseEquip.Find(d => { return d.id == id; }); ;
                break;
            case "s":
                result = Singleton.Instance.DBH.GetBaseData<Base_skill>(id);
                break;
			case "p":
			case "pf":
                result = DataPort.pet.SelectFirstBase(id);
                break;
            case "sp":
                break;
			case "d": //时装碎片无id改用DS作为key
			case "ds":
				result = DataPort.dress.ListBaseDress.Find(d => { return d.id == id; }); ;
                break;
            case "r":
                result = DataPort.ride.SelectFirstBase(id);
                break;
            case "g":
			result = DataPort.gem.ListBaseGem.Find(d => { return d.id == id; }); ;
                break;
            case "f":
			result = DataPort.rune.ListBase.Find(d => { return d.id == id; }); ;

                break;
            case "mo":
			result = DataPort.monsterC.listBaseMonster.Find(d => { return d.id == id; }); ;

                break;
            case "ei":
			result = Singleton.Instance.DBH.GetBaseData<Base_plan_egg_item>(id);

                break;
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// 只拷贝显示部分用的数据出来
    /// </summary>
    /// <returns></returns>
    public CommonCellData Copy()
    {
        return new CommonCellData()
        {
            num = this.num,
            lv = this.lv,
            phase = this.phase,
            star = this.star,
            grow = this.grow,
            starPhase = this.starPhase,
            quality = this.quality,
            grade = this.grade,
            baseId = this.baseId,
			
			fragment = this.fragment,
			urlPic = this.urlPic,
            urlPicBundle = this.urlPicBundle,
			name = this.name,
			info = this.info,
            award = this.award,
            originData = this.originData
        };
    }
}
