/*
 * Turns game records and award strings into the flat display values that ItemCell reads.
 * CreateItemData(object) dispatches on the record's exact runtime type, copies shared fields
 * through InitItemDataFromBaseData, and then adds per-type extras. The award helpers split a
 * string with SpliteStr, resolve type and id to a base record through award2Data, and build from
 * that record. originData keeps the source object, which ItemCell.UpdateData and Compare rely on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemData
{
    public string upTxt;
    public int phase;
    public int star;
    public bool clip;
    public int color;           // 品阶
    public string key;
    public int grown;
    public int num;
    public object originData;
    public string name = string.Empty;
    public int amount = 1;   // 数量
    public string info = string.Empty;     // 提示信息
    public string urlPic = string.Empty;   // 统一加载路径

    static Dictionary<string, int> bpx;

    public static ItemData CreateItemData(object data)
    {
        // data must not be null, since GetType is called on it. The checks use exact type
        // equality, so a subclass of these records yields an ItemData with only originData set.
        ItemData idata = new ItemData();
        idata.originData = data;
        // User_equip
        if (data.GetType() == typeof(User_equip))
        {
            User_equip e = data as User_equip;
            if (e.BaseEquip != null)
            {
                InitItemDataFromBaseData(ref idata, e.BaseEquip);
            }
            if (e.lv != 0)
            {
                // lv 5 gives "+5".
                idata.upTxt = "+" + e.lv;
            }
            else
            {
                idata.upTxt = string.Empty;
            }

        } // User_pet
        else if (data.GetType() == typeof(User_pet))
        {
            User_pet p = data as User_pet;
            if (p.BasePet != null)
            {
                InitItemDataFromBaseData(ref idata, p.BasePet);
            }
            idata.upTxt = "LV" + p.lv;
            // Pets show level text and use grow as the star count.
            idata.star = p.grow;
        } // Base_pet
        else if (data.GetType() == typeof(Base_pet))
        {
            Base_pet p = data as Base_pet;
            if (p != null)
            {
                InitItemDataFromBaseData(ref idata, p);
            }
        } // User_item
        else if (data.GetType() == typeof(User_item))
        {
            User_item ui = data as User_item;
            if (ui.BaseItem != null)
            {
                InitItemDataFromBaseData(ref idata, ui.BaseItem);
            }
            idata.amount = ui.num;
        } // Base_skill
        else if (data.GetType() == typeof(Base_skill))
        {
            Base_skill baseskill = data as Base_skill;
            if (baseskill != null)
            {
                InitItemDataFromBaseData(ref idata, baseskill);
            }
        }

        return idata;
    }
    public static void InitItemDataFromBaseData(ref ItemData data, object baseData)
    {
        // Fills name, info and picture path, adds a per-type folder prefix, and sets color for
        // items and pets. Only equips and items get a key: "e_" or "i_" plus the id. A null
        // argument or an unlisted type leaves data unchanged.
        if (data == null || baseData == null)
        {
            return;
        }

        if (baseData.GetType() == typeof(Base_equip))
        {
            Base_equip e = baseData as Base_equip;
            data.name = e.name;
            data.info = e.info;
            data.urlPic = "Equips/" + e.urlPic;
            data.key = "e_" + e.id;
        }
        else if (baseData.GetType() == typeof(Base_item))
        {
            Base_item i = baseData as Base_item;
            data.name = i.name;
            data.color = i.quality;
            data.info = i.info;
            data.key = "i_" + i.id;
            data.urlPic = i.urlPic;
        }
        else if (baseData.GetType() == typeof(Base_pet))
        {
            Base_pet p = baseData as Base_pet;
            data.name = p.name;
            data.color = p.quality;
            data.info = p.info;
            data.urlPic = "Pets/" + p.urlPic;
        }
        else if (baseData.GetType() == typeof(Base_skill))
        {
            Base_skill p = baseData as Base_skill;
            data.name = p.name;
            data.info = p.info;
            data.urlPic = "Skills/" + p.urlPic;
        }
    }

    // 用类型和ID获得基础对象
    public static object award2Data(string type, int id)
    {
        object data = null;
        // An unknown type returns null.
        switch (type)
        {
            case "card":    
                data = Singleton.Instance.DBH.GetBaseData<Base_item>(id);
                break;
          //这些全部是道具，只是id会不一样
            case "item"://基础道具
            case "i":
            case "gold":
            case "spar":
            case "silver":
            case "fightCard":
            case "soul":
            case "heart":
            case "exp":
            case "action":
                data = Singleton.Instance.DBH.GetBaseData<Base_item>(id);
                break;
            case "equip":
            case "ue":
            case "e":
                data = Singleton.Instance.DBH.GetBaseData<Base_equip>(id);
                break;
            case "skill":
                data = Singleton.Instance.DBH.GetBaseData<Base_skill>(id);
                break;
            case "smallPet":
            case "p":
            case "pf":
            case "pp":
                data = Singleton.Instance.DBH.GetBaseData<Base_pet>(id);
                break;
        }

        return data;
    }

    //"i_45" 字符串 -》 某种icon类型
    public static object award2Data(string award)
    {
        Dictionary<string,string> vlos = Singleton.Instance.func.SpliteStr(award);
        object data = null;
        // A missing type or id gives null; a non-numeric id makes int.Parse throw.
        if (vlos.ContainsKey("type") && vlos.ContainsKey("id"))
        {
            string type = vlos["type"].ToString();
            int id = int.Parse(vlos["id"].ToString());
            data = award2Data(type, id);
        }
        return data;
    }
    public static ItemData award2ItemData(string award)
    {
        // Sets only originData and num and leaves the display fields at their defaults; num must
        // be present whenever type and id are, or the dictionary lookup throws.
        Dictionary<string, string> vlos = Singleton.Instance.func.SpliteStr(award);
        ItemData item = new ItemData();
        if (vlos.ContainsKey("type") && vlos.ContainsKey("id"))
        {
            string type = vlos["type"].ToString();
            int id = int.Parse(vlos["id"].ToString());
            item.originData=award2Data(type, id);
            item.num = int.Parse(vlos["num"].ToString());
        }
        return item;
    }

    public static ItemData CreateItemData(string award)
    {
        // Unlike award2ItemData, this fills the display fields, marks pf awards as clip, and reads
        // num into amount only when it is present. Without type and id, originData stays null and
        // the defaults remain.
        ItemData data = new ItemData();
        Dictionary<string, string> vlos = Singleton.Instance.func.SpliteStr(award);
        object o = null;

        if (vlos.ContainsKey("type") && vlos.ContainsKey("id"))
        {
            string type = vlos["type"].ToString();
            int id = int.Parse(vlos["id"].ToString());
            o = award2Data(type, id);
            InitItemDataFromBaseData(ref data, o);

            if (type == "pf")
            {
                data.clip = true;
            }
        }
        data.originData = o;

        if (vlos.ContainsKey("num"))
        {
            data.amount = int.Parse(vlos["num"].ToString());
        }

        return data;
    }

    public bool Compare(ItemData d)
    {
        // Equality is by reference to originData: two wrappers of the same record match, and so do
        // two with null originData.
        if (d == null)
        {
            return false;
        }
        if (this.originData == d.originData)
        {
            return true;
        }
        return false;
    }
}
