/*
 * Keeps the player's dress records from server JSON, indexed by dress id in a dictionary and in
 * arrival order in a list, and groups newly seen dresses into suit records by their base dress's
 * suitId. Every record is first checked against ListBaseDress, which loads the base_dress table
 * lazily on first use. Listeners on onValueChanged hear about each added or updated dress one at a
 * time.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class DressPort : IPort {
	#region 玩家衣装相关
	/// <summary>
	/// Raised once per accepted record, for both new and updated dresses; records rejected by the
	/// base table check raise nothing.
	/// </summary>
	public event Action<User_dress> onValueChanged;
	private List<User_dress> lsUserDress = new List<User_dress>();
	private Dictionary<int, User_dress> dictUserDress = new Dictionary<int, User_dress >();
	private List<User_dress_suit> lsUserDressSuit = new List<User_dress_suit>();
	private Dictionary<int, User_dress_suit> dictUserDressSuit = new Dictionary<int, User_dress_suit>();

	/// <summary>
	/// Finalizer drops the listeners held by the event.
	/// </summary>
	~DressPort() {
		onValueChanged = null;
	}
	
	/// <summary>
	/// 加载player.extent中的衣装数据
	/// </summary>
	public void Load(JsonData jsonData) {
		// Runs once per Load call, before any record in the batch is built.
		User_dress.UpdatePerminentProperty ();
		if(jsonData.IsArray) {
			for(int i = 0; i < jsonData.Count; i ++) {
				AddUserDress(jsonData[i]);
			}
		} else {
			AddUserDress(jsonData);
		}
	}

	private void AddUserDress(JsonData jsonData) {
		int did = (int)jsonData["did"];
        // Records whose did has no row in the base_dress table are dropped silently, so neither
        // map holds a dress without table data.
        if (ListBaseDress.FindIndex(delegate(Base_dress d) { return d.id == did; }) == -1) return;

		if(dictUserDress.ContainsKey(did)) {
			User_dress ld = dictUserDress[did];
			// An already known dress is updated in place; its suit membership stays as it was set
			// when the dress was first added.
			ld.SetData(jsonData);
			if(onValueChanged != null) {
				onValueChanged(ld);
			}
		} else {
			User_dress ld = new User_dress(jsonData);
			dictUserDress.Add(did, ld);
            lsUserDress.Add(ld);

			Base_dress curBaseDress = ld.BaseDress;
			if (curBaseDress != null) {
				int suitId = curBaseDress.suitId;
				if (dictUserDressSuit.ContainsKey(suitId))
				{
					User_dress_suit tmpUserDressSuit = dictUserDressSuit[suitId];
					tmpUserDressSuit.dresses.Add(ld);
				} else
				{
					// A suit record is created by the first dress seen for that suitId and takes
					// that dress's uid; later dresses of the same suit only join its dresses list.
					User_dress_suit tmpUserDressSuit = new User_dress_suit(ld.uid, suitId);
					tmpUserDressSuit.dresses.Add(ld);
					dictUserDressSuit.Add(suitId, tmpUserDressSuit);

					lsUserDressSuit.Add(tmpUserDressSuit);
				}
			}

			if(onValueChanged != null) {
				onValueChanged(ld);
			}
		}
	}
	
	public List<User_dress> GetUserDresses() {
		// Hands out the live list, so changes a caller makes to it alter the port's own state.
		return lsUserDress;
	}

	public List<User_dress> GetEquipedUserDresses () {
		// A dress counts as equipped only when equip is positive and its base dress has isOpen 1;
		// FindAll builds a new list on each call.
		return lsUserDress.FindAll(d=>d.equip > 0 && d.BaseDress.isOpen == 1);
	}
    #endregion

    #region 玩家衣装套装相关
    public List<User_dress_suit> GetIsCollectedUserDressSuits()
    {
        return lsUserDressSuit.FindAll(s => s.IsCollected());
    }
    public List<User_dress_suit> GetUserDressSuits()
    {
        return lsUserDressSuit;
    }
    public Dictionary<int, User_dress_suit> GetUserDressSuitsDictionary()
    {
        return dictUserDressSuit;
    }
    #endregion

    /// <summary>
    /// 查询衣装 did-->[伪]uid
    /// </summary>
    public bool IsContainDressId(int did)
    {
        return dictUserDress.ContainsKey(did);
    }
    /// <summary>
    /// 查询套装 dsid-->[伪]uid
    /// </summary>
    public bool IsContainDressSuitId(int dsid)
    {
        return dictUserDressSuit.ContainsKey(dsid);
    }

    /// <summary>
    /// 通过数据表中的did查找服务端给的数据，如果有数据则会返回User_Dress，否则只会返回空
    /// </summary>
    public User_dress GetUserDressId(int did)
    {
        if (dictUserDress.ContainsKey(did))
        {
            return dictUserDress[did];
        }

        return null;
    }
    /// <summary>
    /// 通过数据表中的dsid查找服务端给的数据，如果有数据则会返回User_Dress_Suit，否则只会返回空
    /// </summary>
    public User_dress_suit GetUserDressSuitId(int dsid)
    {
        if (dictUserDressSuit.ContainsKey(dsid))
        {
            return dictUserDressSuit[dsid];
        }

        return null;
    }

    private List<Base_dress> _listBaseDress;
    public List<Base_dress> ListBaseDress {
        get {
            if(_listBaseDress == null) {
				_listBaseDress = Singleton.Instance.DBH.SelectDB<Base_dress>("base_dress", string.Empty, string.Empty);
            }
            return _listBaseDress;
        }
        set { _listBaseDress = value; }
    }

    public void Destroy()
    {
        // Only the cached base table is released; player dress and suit records stay, and the next
        // ListBaseDress read reloads the table.
        if (_listBaseDress != null) _listBaseDress.Clear();
        _listBaseDress = null;
    }

    public bool IsDressCanBuy(Base_dress dress)
    {
        // 所有可接受的东西都能购买
        return dress.isPokedex == 0 && dress.vip == -1 && dress.activityId == 0;
    }
}
