/*
 * Tracks the user's bag as User_item entries keyed by "iid". Entries are loaded from JSON and
 * filtered against the base item table, which is read from the database on first use and then
 * cached. Load updates, adds or drops entries by their count and signals listeners. Other methods
 * query by id, type or id set, sort lists, and send item-use requests whose replies show awards
 * before calling back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class ItemPort : IPort {

	private Dictionary<int, User_item> queue = new Dictionary<int, User_item>();

	private List<Base_item> listBaseItem;

	public event Action<User_item> onValueChanged;

	public ItemPort() {

	}

	~ItemPort()
	{
		onValueChanged = null;
	}

	public void Load(JsonData jsonData)
	{
		if(jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++) 
			{
				AddUserBag(jsonData[i]);
			}
		}
		else
		{
			AddUserBag(jsonData);
		}
		
	}
	
	/// <summary>
	/// Ids not found in ListBaseItem are ignored, so the first call loads the base table. A known
	/// id gets SetData; a count above zero reports the item, and zero or less removes it and
	/// reports null. A new id is stored only with a positive count, and listeners get null either
	/// way.
	/// </summary>
	private void AddUserBag(JsonData jsonData)
	{
		int iid = (int)jsonData["iid"];
		int num = (int)jsonData["num"];

		if (ListBaseItem.FindIndex(d => d.id == iid) == -1) {
			return;
		}
		
		// update the data of existed user item			
		if (this.queue.ContainsKey(iid))
		{
			User_item ua = this.queue[iid];
			ua.SetData(jsonData);
			if(num > 0)
			{
				if (this.onValueChanged != null)
				{
					this.onValueChanged(ua);	
				}
			}
			else
			{
				this.RemoveUserBag(iid);
				if (this.onValueChanged != null)
				{
					this.onValueChanged(null);	
				}
			}
		} 
		else
		{
			if(num > 0)
			{
				this.queue.Add(iid, new User_item(jsonData));
			}
			if (this.onValueChanged != null)
			{
				this.onValueChanged(null);	
			}
		}
	}
	
	public void RemoveUserBag(User_item uBag)
	{
		this.queue.Remove(uBag.iid);
	}
	
	public void RemoveUserBag(int iid)
	{
		if (this.queue.ContainsKey(iid))
		{
			queue.Remove(iid);	
		}
	}

	/// <summary>
	/// Subtracts from the stored count and drops the entry at zero or below. A count of 5 minus 3
	/// leaves 2, and a further 5 gives -3 and removes the entry. Unknown ids are ignored.
	/// </summary>
	public void RemoveUserBag(int iid,int num)
	{
		if(this.queue.ContainsKey(iid))
		{
			User_item u_item=queue[iid];
			u_item.num=u_item.num-num;
			if(u_item.num<=0)
			{
				queue.Remove(u_item.iid);
			}
		}
	}
	
	public User_item GetUserBag(int iid)
	{
		if (this.queue.ContainsKey(iid)) {
			return queue[iid];	
		}

		// Ids absent from the bag fall back to a new User_item built from the matching user data
		// field. These items are not stored, and ids outside this switch return null.
		User_item userItem = null;
		switch (iid) {
		case 1:
			userItem = new User_item(iid, (int)DataPort.user.data.gold);
			break;
		case 2:
			userItem = new User_item(iid, (int)DataPort.user.data.spar);
			break;
		case 5:
			userItem = new User_item(iid, DataPort.user.data.action);
			break;
		case 6:
			userItem = new User_item(iid, (int)DataPort.user.data.badge);
			break;
		case 7:
			userItem = new User_item(iid, DataPort.user.data.consCoin);
			break;
		case 8:
			userItem = new User_item(iid, DataPort.user.data.consDis);
			break;
		case 9:
			userItem = new User_item(iid, DataPort.user.data.cristal);
			break;
		case 11:
			userItem = new User_item(iid, DataPort.user.data.food);
			break;
		}

		return userItem;	
	}
	
	public List<User_item> GetAllUserBag()
	{
		List<User_item> list = new List<User_item>();
		foreach (User_item bag in this.queue.Values)
		{
			list.Add(bag);
		}
		
		return list;
	}
	
	public List<User_item> GetAllUserByType(int[] types)
	{
		List<User_item> list = new List<User_item>();
		foreach (User_item bag in this.queue.Values)
		{
			// An item is added once for each matching entry in types, so a type listed twice adds
			// it twice.
			for (int i = 0; i < types.Length; i++)
			{
				if (bag.BaseItem.type == types[i])
				{
					list.Add(bag);
				}
			}
		}
		return list;
	}

	public void ItemSort(List<User_item> list){
		// Orders by type descending, then id ascending: types 6 and 5 put 6 first, and ids 3 and 1
		// within one type become 1, 3.
		list.Sort(delegate(User_item a, User_item b) {
			int code=-a.BaseItem.type.CompareTo(b.BaseItem.type);
			if(code==0){
				code=a.BaseItem.id.CompareTo(b.BaseItem.id);
			}
			return code;
		});
	}

	static Comparison<User_item> ckn;

	public List<User_item> GetAllExpBottle()
	{
		return GetAllItemsInSet(BaseIDSet.ITEM_EXP_BOTTLE);
    }

	public List<User_item> GetAllEquipRefineDust()
	{
		return GetAllItemsInSet(BaseIDSet.ITEM_EQUIP_REFINE_DUST);
    }

	public List<User_item> GetAllLuckyPaper()
	{
		return GetAllItemsInSet(BaseIDSet.ITEM_LUCKY_PAPER);
	}
	
	public List<User_item> GetAllEquipBalls(){
		return GetAllUserByType(new int[]{6});
	}

	/// <summary>
	/// The result follows the order of idSet and skips ids that are not in the bag.
	/// </summary>
	public List<User_item> GetAllItemsInSet(int[] idSet)
	{
		List<User_item> list = new List<User_item>();
		for (int i = 0; i < idSet.Length; ++i)
		{
			int iid = idSet[i];
			if (this.queue.ContainsKey(iid))
			{
				list.Add(this.queue[iid]);
			}
		} // end of for each property in set

		return list;
	}

	public void UseItemOneBox(int id,Action _cb){
		Action<JsonData> action_one = delegate(JsonData j)
		{
			Debug.Log ("j.json:"+j.ToJson());
			// Awards are shown only when the reply has an "addWards" key; the callback runs in
			// both cases.
			if(j.Keys.Contains("addWards")){
				DataPort.tip.ViewAwardList(j["addWards"].ToString(), null);
			}
			_cb();
			return;
		};
		LitJson.JsonData jsonData = new LitJson.JsonData();
		jsonData["id"]=id;
		SocketController.api("Item.UseOne",jsonData,action_one,true);
	}
	
	public void UseItemOneKey(int id,Action _cb){
		Action<JsonData> action_one = delegate(JsonData j)
		{
			Debug.Log ("j.json:"+j.ToJson());
			if(j.Keys.Contains("addWards")){
				DataPort.tip.ViewAwardList(j["addWards"].ToString(), null);
			}
			_cb();
			return;
		};
		LitJson.JsonData jsonData = new LitJson.JsonData();
		jsonData["id"]=id;
		SocketController.api("Item.UseMax",jsonData,action_one,true);
	}

	/// <summary>
	/// Searches only items of type 5 and returns null when no uid matches.
	/// </summary>
	public User_item GetUserItemByUID(int uid){

		List<User_item> list=GetAllUserByType(new int[]{5});

		return list.Find(d=>d.uid==uid);
	}

	/// <summary>
	/// Dropping the cache makes the next ListBaseItem read query the database again.
	/// </summary>
	public void Destroy(){
		if(listBaseItem!=null)
			listBaseItem.Clear();
		listBaseItem=null;
	}

	public List<Base_item> ListBaseItem{
		get{
			if(listBaseItem==null)
				listBaseItem=Singleton.Instance.DBH.SelectDB<Base_item>("base_item",string.Empty,string.Empty);
			return listBaseItem;
		}
		set{
			listBaseItem=value;
		}
	}

}
