/*
 * Holds the player's title records in a User_title_Manager and turns them into one combined
 * Property of stat bonuses. Load refreshes the manager from server JSON, advances the
 * title-receive flow, drops the cached Property, fires onEquipChange and refreshes red message
 * entries. The base title table and the per-genre order table are read lazily from the database
 * and cached until releaseBaseData or Destroy. Bonus selection sorts each genre's titles of a
 * given type by sort, in the direction the order table sets, and takes the head, or the head and
 * the next one when the head has status 0. Genre 1002 has its own pick rule.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_Title : IPort
{
	/// <summary>
	/// Created at field initialisation, so Load normally takes the setData branch; the constructor
	/// branch runs only if this field has been set to null.
	/// </summary>
	public User_title_Manager user_title_manager = new User_title_Manager();

	/// <summary>
	/// Invoked by UpdateEquipTitle with the shown special title's Base_title, or with null when no
	/// special title is set.
	/// </summary>
	public Action<Base_title> onEquipChange;

	private List<Base_title> listBaseTitle;

	private List<Base_title_order> listbto;

	public Action<int, int> OnValueChange;

	public Action<string, int> OnReceiveTitle;

	public TitleController titleController { get; set; }

	public List<Base_title_order> ListBaseTitleOrder
	{
		get
		{
			// Queried on first read and cached; releaseBaseData resets it, so the next read
			// queries the table again.
			if (listbto == null)
				listbto = Singleton.Instance.DBH.SelectDB<Base_title_order>("base_title_order", string.Empty, string.Empty);
			return listbto;
		}
		set { listbto = value; }
	}

	public List<Base_title> GetBaseTitle
	{
		get
		{
			// Same lazy cache as ListBaseTitleOrder, cleared by releaseBaseData.
			if (listBaseTitle == null)
				listBaseTitle = Singleton.Instance.DBH.SelectDB<Base_title>("base_title", string.Empty, string.Empty);
			return listBaseTitle;
		}
	}

	internal void Load(JsonData jd)
	{
		if (user_title_manager == null)
			user_title_manager = new User_title_Manager(jd);
		else
			user_title_manager.setData(jd);
		DataPort.titleRecevie.NextStep();
		// Clears the cached bonus so the next GetOwnUserProperty recomputes it from the newly
		// loaded title list.
		InitProperty();
		UpdateEquipTitle();
		// Each branch is refreshed from its deepest path up to its root.
		DataPort.redMessage.UpdateMessageByName("role/property/title", null);
		DataPort.redMessage.UpdateMessageByName("role/property", null);
		DataPort.redMessage.UpdateMessageByName("role", null);
		DataPort.redMessage.UpdateMessageByName("menu/title/flower", null);
		DataPort.redMessage.UpdateMessageByName("menu/title", null);
		DataPort.redMessage.UpdateMessageByName("menu", null);
	}

	private void InitProperty()
	{
		playerProperty = null;
	}

	public bool isEquipUserSpecialEquipTitle()
	{
		return user_title_manager.UserSpecialTitle != null;
	}

	public void UpdateEquipTitle()
	{
		if (onEquipChange != null)
			onEquipChange(GetUserSpecialEquipTitle());
	}

	/*搜尋目前玩家身上顯示的特殊稱號 傳回title的全部欄位*/
	public Base_title GetUserSpecialEquipTitle()
	{
		User_title t = user_title_manager.UserSpecialTitle;
		if (t == null)
			return null;
		else
			return user_title_manager.UserSpecialTitle.baseTitle;
	}

	//這裡是需要清掉的地方
	public void remove()
	{
		titleController = null;
	}

	/*取得列表user_title 內部資料*/
	public List<User_title> GetListUserTitleDataFromJson(JsonData data)
	{
		// data must be a JSON array; an empty array yields an empty list.
		List<User_title> listRet = new List<User_title>();
		for (int i = 0; i < data.Count; i++)
		{
			User_title ut = new User_title();
			ut.setData(data[i]);
			listRet.Add(ut);
		}
		return listRet;
	}

	/*取得列表user_title 做成玩家 物件 屬性*/
	public Property GetPropertyTitleFromJsonData(JsonData data)
	{
		List<User_title> list = GetListUserTitleDataFromJson(data);
		Property propertyRet = GetPropertyFromListUserTitleData(list);
		return propertyRet;
	}

	#region Own component

	Property playerProperty = null;

	/// <summary>
	/// The first call computes the bonus and later calls return the cached object until
	/// InitProperty clears it.
	/// </summary>
	public Property GetOwnUserProperty(int func = 0)
	{
		if (playerProperty == null)
			playerProperty = GetPropertyFromListUserTitleData(user_title_manager.ListUserTitleData);
		return playerProperty;
	}

	/// <summary>
	/// Adds up the type 0 and type 2 picks for each ordered genre (status 1 only), every status 1
	/// type 1 title outside genre 1002, and at most one genre 1002 title. A null list gives an
	/// empty Property that is still flagged _isUpRate.
	/// </summary>
	public Property GetPropertyFromListUserTitleData(List<User_title> list)
	{
		//装載自己
		Property listPropOwn = new Property();
		if (list != null)
		{
			//各個統稱的加成
			List<User_title> ListAddProp = GetAddPropListUserTitle(list, 0);
			ListAddProp.AddRange(GetAddPropListUserTitle(list, 2));
			ListAddProp.AddRange(list.FindAll(d => d.status == 1 && d.baseTitle.type == 1 && d.baseTitle.genre != 1002));

			//1002屬性處理獨立
			User_title u = Find1002PropertyTitle(list);
			if (u != null)
				ListAddProp.Add(u);

			foreach (User_title ut in ListAddProp)
			{
				Property prop = new Property(ut.baseTitle);
				listPropOwn += prop;
			}
		}
		listPropOwn._isUpRate = true;
		return listPropOwn;
	}

	/*取得符合條件的加成稱號們*/
	private List<User_title> GetAddPropListUserTitle(List<User_title> list, int type)
	{
		List<User_title> listRet = new List<User_title>();
		foreach (Base_title_order bto in ListBaseTitleOrder)
		{
			// Example: if the head has status 0 and the next title has status 1, only the next
			// title survives this filter.
			listRet.AddRange(GetLastTitleAndNextTitle(bto.genre, type, list).FindAll(d => d.status == 1));
		}
		return listRet;
	}

	/*1002的例外處理*/
	private User_title Find1002PropertyTitle(List<User_title> list)
	{
		// Returns null when no candidate among the top two by sort has status 1.
		User_title ret = null;
		// Takes the first genre 1002 title with nextId 0.
		User_title temp = list.Find(d => d.baseTitle.genre == 1002 && d.baseTitle.nextId == 0);
		List<User_title> listFound;
		if (temp != null)
		{
			// A nextId 0 title that lacks status 1 is left out of the candidates.
			if (temp.status != 1)
				listFound = list.FindAll(d => d.baseTitle.nextId != 0 && d.baseTitle.genre == 1002);
			else
				listFound = list.FindAll(d => d.baseTitle.genre == 1002);
		}
		else
		{
			// With no nextId 0 title, every genre 1002 title is a candidate.
			listFound = list.FindAll(d => d.baseTitle.genre == 1002);
		}

		// Sorts by sort, descending. Example: sorts 5 (status 0), 3 (status 1), 1 (status 1)
		// returns the title with sort 3.
		listFound.Sort(delegate(User_title x, User_title y) { return y.baseTitle.sort - x.baseTitle.sort; });

		if (listFound.Count > 0)
		{
			if (listFound.Count >= 2)
			{
				if (listFound[0].status == 1)
					return listFound[0];
				else if (listFound[1].status == 1)
					return listFound[1];
			}
			else if (listFound.Count == 1)
			{
				if (listFound[0].status == 1)
					return listFound[0];
			}
		}
		return ret;
	}

	/*取得稱號屬性加成 1002開放此功能*/
	private List<Base_title> GetListBaseTitleFromUserTitleData(User_title utd)
	{
		//找到的全稱
		Base_title bt = GetBaseTitle.Find(d => d.id == utd.tid);
		// Holds the found title only when status is 1 and orderfunc is 1 or -1; every other
		// combination leaves the list empty. bt must exist for utd.tid.
		List<Base_title> list = new List<Base_title>();
		//型態
		bool move = bt.type == 1;
		//想要的加成方式存在
		if (utd.status == 1 && bt.orderfunc == 1)
		{
			list.Add(bt);
		}
		else if (utd.status == 0 && bt.orderfunc == 1)
		{
		}
		else if (utd.status == 1 && bt.orderfunc == -1)
		{
			list.Add(bt);
		}
		else if (utd.status == 0 && bt.orderfunc == -1)
		{
			//默認加成 不作其他處理
		}
		return list;
	}

	#endregion

	#region Title custom method

	public void releaseBaseData()
	{
		// Clear empties the lists that earlier getter callers may still hold before the references
		// are dropped.
		if (listbto != null)
		{
			listbto.Clear();
			listbto = null;
		}
		if (listBaseTitle != null)
		{
			listBaseTitle.Clear();
			listBaseTitle = null;
		}
	}

	/*水平的取得列表頭與下個列項*/
	public List<User_title> GetLastTitleAndNextTitleGroup(List<User_title> listUserTitle, int type)
	{
		// Concatenates the picks of every ordered genre in table order, without the status filter
		// that GetAddPropListUserTitle applies.
		List<User_title> listRet = new List<User_title>();
		foreach (Base_title_order bto in ListBaseTitleOrder)
		{
			List<User_title> ListTemp = GetLastTitleAndNextTitle(bto.genre, type, listUserTitle);
			listRet.AddRange(ListTemp);
		}
		return listRet;
	}

	/*垂直的取得單一列表頭與下個列項*/
	public List<User_title> GetLastTitleAndNextTitle(int genre, int type, List<User_title> listUserTitle)
	{
		List<User_title> listRet = new List<User_title>();
		//符合條件的稱號們
		List<User_title> listFiliter = listUserTitle.FindAll(d => d.baseTitle.genre == genre && d.baseTitle.type == type);
		if (listFiliter.Count > 0)
		{
			//依照設定由小到大 由大到小
			listFiliter.Sort(delegate(User_title left, User_title right)
			{
				// The genre must be in the order table whenever two or more titles match, because
				// tempBto is dereferenced on each comparison.
				Base_title_order tempBto = ListBaseTitleOrder.Find(d => d.genre == genre);
				int setting = tempBto.orderfunc;
				// The descending difference is multiplied by the order, so 1 sorts descending (as
				// Find1002PropertyTitle does) and -1 ascending.
				int temp = right.baseTitle.sort - left.baseTitle.sort;
				return temp * setting;
			});
			// With two or more matches, a head of any status other than 0 or 1 adds nothing. A
			// single match is returned whatever its status.
			if (listFiliter.Count >= 2)
			{
				//已擁有則只放入此稱號
				//未擁有則放入前兩件
				if (listFiliter[0].status == 1)
					listRet.Add(listFiliter[0]);
				else if (listFiliter[0].status == 0)
				{
					listRet.Add(listFiliter[0]);
					listRet.Add(listFiliter[1]);
				}
			}
			else if (listFiliter.Count == 1)
			{
				listRet.Add(listFiliter[0]);
			}
		}
		return listRet;
	}

	public User_title GetUserTitleByTitleID(int id)
	{
		// Returns the first record with that tid, or null.
		return user_title_manager.ListUserTitleData.Find(d => d.tid == id);
	}

	public void Destroy()
	{
		// OnValueChange, OnReceiveTitle and titleController are left as they are; remove clears
		// titleController.
		user_title_manager.Destroy();
		releaseBaseData();
		InitProperty();
		onEquipChange = null;
	}
	#endregion
}
