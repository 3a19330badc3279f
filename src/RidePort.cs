/*
 * Tracks the rides the player owns, built from server JSON, and answers lookups against static
 * ride and ride-group tables read lazily from the local database. Load passes each record to
 * AddUserRide. AddUserRide drops rids that are missing from the static table, stores each record
 * in a list (in load order) and in a dictionary keyed by rid, and notifies listeners per record.
 * Ride rows chain through exId. The "latest" helpers walk a group's rows sorted by exId and keep
 * the last owned one with a level above zero. Destroy drops the cached tables so the next access
 * queries them again.
 */
using System;
using System.Collections.Generic;
using SimpleSQL;
using LitJson;
using UnityEngine;

public class RidePort : IPort
{
    public event Action<User_ride> onValueChanged;

    private List<User_ride> lsUserRide = new List<User_ride>();
    /// <summary>
    /// Holds the same objects as lsUserRide. Neither collection is ever removed from, so the two
    /// stay in step.
    /// </summary>
    private Dictionary<int, User_ride> dictUserRide = new Dictionary<int, User_ride>();
    private List<Base_ride> listBase;
    private List<Base_ride_group> _listBaseRideGroup;

    ~RidePort()
    {
        onValueChanged = null;
    }

    public List<Base_ride> ListBase
    {
        get
        {
            if (listBase == null)
            {
                listBase = Singleton.Instance.DBH.SelectDB<Base_ride>("base_ride", "1", string.Empty);
            }
            return listBase;
        }
    }

    public Base_ride SelectFirstBase(int id)
    {
        return ListBase.Find(p => p.id == id);
    }

    void OnDestroy()
    {
        listBase = null;
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserRide(jsonData[i]);
            }
        }
        else
        {
            AddUserRide(jsonData);
        }

        // Runs once per Load, after the whole batch has been stored.
        User_ride.UpdatePerminentProperty();
    }

    void AddUserRide(JsonData jsonData)
    {
        int rid = (int)jsonData["rid"];
        // A rid with no static row is ignored and raises no event.
        if (ListBase.FindIndex(d => d.id == rid) == -1)
            return;
        if (dictUserRide.ContainsKey(rid))
        {
            User_ride userRide = dictUserRide[rid];
            userRide.SetData(jsonData);
            if (onValueChanged != null)
                onValueChanged(userRide);

        }
        else
        {
            User_ride userRide = new User_ride(jsonData);
            dictUserRide.Add(rid, userRide);
            lsUserRide.Add(userRide);
            if (onValueChanged != null)
                onValueChanged(userRide);
        }
    }

    public List<User_ride> GetUserRides(bool includeSpecial = false)
    {
        if (includeSpecial)
        {
            return lsUserRide;
        }
        // By default, rides whose IsHatching returns true are left out.
        return lsUserRide.FindAll(d => !d.IsHatching());
    }

    public User_ride GetUserRidesInMaid()
    {
        User_ride userRide = this.GetUserRides().Find(u => u.equipMaid);
        
        return userRide;
    }

    public User_ride GetEquipedUserRide(FormationType formationType = FormationType.NORMAL, int guildTeam = -1)
    {
        // Matches on the flag for the given formation. GUILDFIGHT compares equipGuild with
        // guildTeam. A formation with no case leaves exp false, so nothing matches and the result
        // is null.
        User_ride userRide = GetUserRides().Find(r =>
            {
                bool exp = false;
                bool fact = true;
                switch (formationType)
                {
                    case FormationType.NORMAL:
                        exp = r.equip > 0;
                        break;
                    case FormationType.PIG:
                        exp = r.equipPig;
                        break;
                    case FormationType.MAID:
                        exp = r.equipMaid;
                        break;
                    case FormationType.LADDER:
                        exp = r.equipLadder;
                        break;
                    case FormationType.GUILDFIGHT:
                        exp = r.equipGuild == guildTeam;
                        break;
                }
                return exp == fact;
            });
        return userRide;
    }

    public bool IsContainRideId(int rid)
    {
        return dictUserRide.ContainsKey(rid);
    }

    public List<User_ride> GetListUserRidesByGroup(Base_ride_group brg, bool includeSpecial = false)
    {
        return GetUserRides(includeSpecial).FindAll(
            d => d.BaseRide.groupId == brg.id);
    }

    public User_ride GetUserRideId(int rid)
    {
        if (dictUserRide.ContainsKey(rid))
        {
            return dictUserRide[rid];
        }
        return null;
    }

    public List<Base_ride_group> ListBaseRideGroup
    {
        get
        {
            if (_listBaseRideGroup == null)
            {
                _listBaseRideGroup = Singleton.Instance.DBH.SelectDB<Base_ride_group>("base_ride_group", "", "");
            }
            return _listBaseRideGroup;
        }
    }

    public List<User_ride> GetLastestUserRides(List<User_ride> listUr)
    {
        List<User_ride> list = new List<User_ride>();

        // The result follows the group table's order, and groups with no owned ride are skipped.
        foreach (var item in ListBaseRideGroup)
        {
            User_ride ur = GetLastestUserRide(item.id, listUr);

            if (ur != null)
            {
                list.Add(ur);
            }
        }
        return list;
    }

    public User_ride GetLastestUserRide(int groupID, List<User_ride> listUr)
    {
        User_ride ur = null;
        List<Base_ride> listbr = ListBase.FindAll(d => d.groupId == groupID);
        // Rows are sorted ascending by exId and ur is overwritten on each match, so the last match
        // wins. For example, with rows of exId 0, 5 and 7 where only the first two are owned at
        // level above 0, the row with exId 5 is chosen.
        listbr.Sort((x, y) => x.exId.CompareTo(y.exId));
        foreach (Base_ride br in listbr)
        {
            User_ride userRide = listUr.Find(d => d.rid == br.id && (int)d.lv > 0);
            if (userRide != null)
            {
                ur = userRide;
            }
        }
        return ur;
    }

    public bool IsCanBuyRide(Base_ride br)
    {
        // Only rides with no VIP, sign-in, first-recharge, pokedex or hatching requirement can be
        // bought. A tower value of -1 means no tower requirement; otherwise the main tower's
        // passlayer must reach it. For example, tower 10 with passlayer 12 gives true.
        if (br.vip == -1 && br.signId == -1 && br.firstRecharge == -1 && br.isPokedex == 0 && br.isHatch == 0)
        {
            if (br.tower == -1)
                return true;

            if (br.tower <= DataPort.tower.GetMainTower().passlayer)
                return true;
            
        }
        return false;
    }

    #region 用于表示战队形态，乘骑幻化的方法

    public List<User_ride> GetLastStatusUserRides()
    {
        List<User_ride> list = new List<User_ride>();
        foreach (var item in ListBaseRideGroup)
        {
            // Passing true includes hatching rides, unlike GetLastestUserRides, which uses
            // whatever list the caller supplies.
            User_ride ur = GetLastestUserRide(item.id, GetUserRides(true));

            if (ur != null)
            {
                list.Add(ur);
            }
        }
        return list;
    }

    /// <summary>
    /// 获取乘骑的队伍状态，需排除其他战队乘骑状态
    /// </summary>
    public List<User_ride> GetLastStatusUserRides(int curTeam)
    {
        List<User_ride> list = new List<User_ride>();
        foreach (var item in ListBaseRideGroup)
        {
            User_ride ur = GetLastestUserRide(item.id, GetUserRides(true));

            if (ur != null)
            {
                //需要排除掉其他战队的形象，对于所有战队都排除掉战队专属形象
                if (curTeam == ur.equipGuild || ur.equipGuild == 0)
                {
                    list.Add(ur);
                }
            }
        }
        return list;
    }

    private User_ride GetLastStatusUserRide(int groupID, List<User_ride> listUr)
    {
        User_ride ur = null;
        List<Base_ride> listbr = ListBase.FindAll(d => d.groupId == groupID);
        listbr.Sort((x, y) => x.exId.CompareTo(y.exId));
        if (listbr.Count == 1)
        {
            User_ride userRide =
                listUr.Find(d => d.rid == listbr[0].id);
            if (userRide != null)
            {
                return userRide;
            }
        }
        else
        {
            foreach (Base_ride br in listbr)
            {
                User_ride userRide =
                    listUr.Find(d => d.BaseRide.groupId == groupID && d.status == 1);
                if (userRide != null)
                {
                    return userRide;
                }
            }
        }
        
        return ur;
    }
#endregion

    public int GetRideNextCostCoin(Base_ride br, int lv)
    {
        // Cost is (lv^(3.5 + 0.15·coin) + 999·lv)·coin, truncated to int. For example, coin 1 and
        // lv 2 give 2^3.65 ≈ 12.55, plus 1998, giving 2010.
        return (int)
            ((Mathf.Pow(lv, 3.5f + br.coin * 0.15f) + lv * 999) * br.coin);
    }

    public int GetRideNextCostFood(Base_ride br, int lv)
    {
        // Same formula as the coin cost, with food as the weight.
        return (int)
            ((Mathf.Pow(lv, 3.5f + br.food * 0.15f) + lv * 999) * br.food);
    }

    public int RideStep(int id)
    {
        // Counts rows along the exId chain until exId is 0. A row whose exId is 0 gives 1, and A→B
        // with B's exId 0 gives 2.
        int i = 1;
        Base_ride br = SelectFirstBase(id);
        while (br.exId != 0)
        {
            br = SelectFirstBase(br.exId);
            i++;
        }
        return i;
    }

    public void Destroy()
    {
        // Only the cached static tables are cleared, and the owned-ride records are kept. ListBase
        // and ListBaseRideGroup re-query on their next access.
        if (listBase != null)
        {
            listBase.Clear();
            listBase = null;
        }
        if (_listBaseRideGroup != null)
        {
            _listBaseRideGroup.Clear();
            _listBaseRideGroup = null;
        }
    }
}
