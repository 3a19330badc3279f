/*
 * Keeps the player's gems, parsed from server JSON, in a dictionary keyed by gid and in a list
 * that holds the same objects, so lookup by gid and listing stay in step. Load passes each JSON
 * entry to AddUserGem. AddUserGem skips gids missing from the base gem table, updates or removes
 * existing entries, adds new ones that have a positive count, and raises onValueChanged.
 * RemoveUserBag drops an entry from both collections together. ListBaseGem reads the base gem
 * table from the database on first use and caches it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FluorineFx;
using System.Linq;
using LitJson;

public class Port_gem : IPort
{
    private Dictionary<int, User_gem> queue;

    private List<User_gem> listGem ;

	// 背包 物品  改变  ,  更新后的物品；
	public event Action<User_gem> onValueChanged;

    public Port_gem()
    {
        // 物品列表，key 【物品id】  value【具体物品】；
        queue = new Dictionary<int, User_gem>();
		listGem = new List<User_gem> ();
    }
	~Port_gem(){
		this.onValueChanged = null;
	}
	// 解析数据；
    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserGem(jsonData[i]);
            }
        }
        else
        {
            AddUserGem(jsonData);
        }

    }
    // 获得 物品 ；
    public List<User_gem> GetAllUserGem()
    {
		// Returns the live internal list, not a copy, so callers that change it change the bag
		// itself.
		return listGem;

    }
	// 根据物品id  获得用户 物品；
    public User_gem GetUserGemByGid(int gid)
    {
        User_gem uGem = null ;
		if (queue.ContainsKey (gid)) {
				uGem = queue [gid];
		}
        return uGem;

    }

    // 添加用户物品  ；
    private void AddUserGem(JsonData jsonData)
    {
		int gid = (int)jsonData ["gid"];
        int num = (int)jsonData["num"];

		// A gid absent from the base table is ignored completely, and no event is raised.
		if (ListBaseGem.Find (d => d.id == gid) == null) {
			return;
		}

        // 如果当前背包里 包含 这个 物品；
		if (queue.ContainsKey(gid))
         {
			User_gem uGem = queue[gid];
			uGem.SetData(jsonData);
			// A positive count keeps the updated gem and hands it to listeners; zero or less
			// removes it from both collections and sends null instead.
			if(num > 0){
	             
				///唤起监听事件
				if (onValueChanged != null)
					onValueChanged(uGem);
			}else{
				RemoveUserBag(gid);
				if(onValueChanged != null){
					onValueChanged( null );
				}
			}
           

        }
		else
         {
             // 数量为0 不给于添加到 背包里，属于背包 预留卡槽 ， 该部分卡槽是 免费的；
             if (num > 0)
			 {
				// The list gets the same object that the dictionary stores, and adding happens
				// only when the key was absent, so each gid appears at most once in each
				// collection.
				queue.Add(gid,new User_gem(jsonData));
				listGem.Add(queue[gid]);
             }
             


			// Listeners get null here even when nothing was added because num was 0.
			if(onValueChanged != null){
				onValueChanged( null );
			}
			
        }

    }

	/// <summary>
	/// 获得一个 新的buff 便于 购买商店，和合成的时候对比的临时 游戏物品；
	/// </summary>
	/// <returns>The new user gem.</returns>
	/// <param name="gid">Gid.</param>
	public User_gem GetNewUserGem(int gid ,int num = 1,int uid = -1){

		// A uid of -1 means the current user; the new gem is only built and is never added to the
		// bag.
		int objUid = uid == -1 ? DataPort.user.GetUser().uid : uid;

		return new User_gem (objUid, gid, num );

	}
	// 用户物品删除；
	public void  RemoveUserBag( User_gem uBag  ){
        // Removed from both the dictionary and the list by gid.
        RemoveUserBag(uBag.gid);
	}

	public List<User_gem> GetTypeUserGem(string _type)
	{
		List<User_gem>  listUserGems = listGem.FindAll((User_gem d) => {
			// Matching is by substring, so a _type of "12" matches gem types 1, 2 and 12.
			return _type.Contains(d.BaseGem.type.ToString()) ;
		});

		return listUserGems;
	}


    /// <summary>
    /// 根据iid移除
    /// </summary>
    /// <param name="iid"></param>
    public void RemoveUserBag(int iid)
    {
        if (queue.ContainsKey(iid))
            queue.Remove(iid);
		// Only the first match is removed, which is enough because a gid is never listed twice.
		int index = listGem.FindIndex (d => d.gid == iid);
		if (index != -1)
			listGem.RemoveAt (index);
    }

	public void Destroy()
	{
		if(queue!=null)
		{
			queue.Clear();
		}
		
		// After Destroy both collections are null, so the port is not meant to be used again.
		queue = null;
		if(listGem!=null)
		{
			listGem.Clear();
		}
		
		listGem = null;
	}
	public List<User_gem> GetUserGemByEquips( List<User_equip> listEquips )
	{
		List<User_gem> listGems = new List<User_gem> ();

		foreach( User_equip uEquip in listEquips )
		{
			Dictionary<int, User_gem> dicGem = uEquip.Gems;

			foreach( User_gem uGem in dicGem.Values )
			{
				
				// Gems are copied so that adding counts below leaves each equipment's own gems
				// unchanged; two equips that each hold one gem of gid 5 give one entry with num 2.
				User_gem copyGem = uGem.Copy();
				
				User_gem sameBaseGem = listGems.Find( (User_gem d) => d.gid == copyGem.gid );
				
				if( sameBaseGem != null )
				{
					sameBaseGem.num = sameBaseGem.num + copyGem.num;
				}
				else
				{
					listGems.Add(copyGem);
				}
			}
		}
		
		return listGems;
		
	}

    private List<Base_gem> listBaseGem ;
    public List<Base_gem> ListBaseGem
    {
        get
        {
            // Loaded once on first read; assigning through the setter replaces the cached table.
            if (listBaseGem == null)
            {
                listBaseGem = Singleton.Instance.DBH.SelectDB<Base_gem>("base_gem",String.Empty ,String.Empty);
            }
            return listBaseGem;
        }
        set
        {
            listBaseGem = value;
        }
    }



}
