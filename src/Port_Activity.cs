/*
 * Holds client-side activity state loaded from server JSON: accumulated recharge and spending
 * records, their base definitions, shop records, sign-in, level-up rewards and battle plans. Most
 * Load methods accept either an array or a single object and upsert records by id, so repeated
 * loads update existing objects in place. LoadShopBase and LoadBasePlan instead rebuild their
 * lists on each call. Query methods read these collections, and the red-point checks combine them
 * with rows from Singleton.Instance.DBH and the current server time to decide whether a reward can
 * be claimed.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

public class Port_Activity {
	public System.Action<User_activity> onValueChanged;
	public System.Action<User_plan> onValueChangedUserPlan;
	
	/// <summary>
	/// Maps a record id to its index in queue; entries are only appended, so stored indexes stay
	/// valid.
	/// </summary>
	private Dictionary<int, int>	keys = new Dictionary<int, int>();
	private List<User_activity>		queue = new List<User_activity>();
	/// <summary>
	/// Plan records keyed by pid, filled by AddUserPlanData.
	/// </summary>
	private Dictionary<int,User_plan>   userPlan = new Dictionary<int, User_plan>();
	// 基础充值，消费
	public List<Base_activityShop> baseActShop= new List<Base_activityShop>();

	// 用户充值，消费数据
	private Dictionary<int,User_activityShop>  userActShop;

	// 基础消费
	public List<Base_activity>       baseActivList=new List<Base_activity>();
	//---------------------------------------------------
	//签到
	public User_activityBank userBank;
	public User_activityAction userActivityAction;
	public int bankTime;
	public bool inSignActivity;
	/// <summary>
	/// Stays -1 until setNewActivDays stores a value.
	/// </summary>
	private int _newActivDays=-1;   //开服后的天数

	//作战计划基础
	public List<Base_plan> listPlan= new List<Base_plan>();

	/// <summary>
	/// The finalizer clears only onValueChanged; onValueChangedUserPlan is left untouched.
	/// </summary>
	~Port_Activity() {
		onValueChanged = null;
	}
	
	/// <summary>
	/// 加载 充值，消费商品的基础    base_sum_act
	/// </summary>
	/// <param name="jsonData"></param>
	public void LoadShopBase(JsonData jsonData) {
		// Each call replaces the whole list, so items absent from the new payload disappear; a
		// non-array payload leaves it empty.
		baseActShop = new List<Base_activityShop>();
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				baseActShop.Add(new Base_activityShop(jsonData[i]));
			}
		}
		// Orders by type, then id: (type 2, id 5), (1, 9), (1, 3) becomes (1, 3), (1, 9), (2, 5).
		baseActShop.Sort((a,b)=>{
			var c = a.type.CompareTo(b.type);
			if(c==0){
				c = a.id.CompareTo(b.id);
			}
			return c; 
		});
	}
	
	/// <summary>
	/// 加载 充值，消费商品或者，的购买的纪录     user_act_shop
	/// </summary>
	/// <param name="jsonData"></param>
	public void LoadActivityShop(JsonData jsonData) {
		// Created on the first load and reused afterwards; GetUserShop iterates this dictionary,
		// so a load must happen before GetUserShop is called.
		if(userActShop==null) userActShop = new Dictionary<int,User_activityShop>();
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				AddUserActShop(jsonData[i]);
			}
		} else {
			AddUserActShop(jsonData);
		}
	}
	
	/// <summary>
	/// 加载累计充值，累计消费的购买纪录 user_act_sum
	/// </summary>
	/// <param name="jsonData"></param>
	public void Load(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				AddUserData(jsonData[i]);
			}
		} else {
            AddUserData(jsonData);
		}
	}
	private void AddUserData(JsonData jsonData){
		var id = (int)jsonData["id"];
		// Known ids are updated in place through their stored index; new ids are appended and
		// their index recorded.
		if(keys.ContainsKey(id) == true) {
			var data = queue[keys[id]];
			data.SetData(jsonData);
		} else {
			keys.Add(id, queue.Count);
			queue.Add(new User_activity(jsonData));
		}
		// The listener is called with null once per record, not with the changed record.
		if(onValueChanged != null) {
            onValueChanged(null);
		}
	}
	
	/// <summary>
	///  累计充值，累计消费的总的基础属性，base_activity,
	/// </summary>
	/// <param name="jsonData"></param>
	public void LoadBaseList(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				AddBaseList(jsonData[i]);
			}
		} else {
            AddBaseList(jsonData);
		}
	}
	
	private void AddBaseList(JsonData jsonData) {
		int id=(int) jsonData["id"];
		Base_activity base_acti=null;
		// Linear search without break; if several entries share the id, the last one found is
		// updated.
		for (int i=0;i<baseActivList.Count;i++)
		{
			if(baseActivList[i].id==id)
			{
				base_acti=baseActivList[i];
			}
		}
		if(base_acti!=null)
		{
			base_acti.SetData(jsonData);
		}
		else
		{
			// New entries are created empty and then filled by SetData.
			base_acti=new Base_activity();
			base_acti.SetData(jsonData);
			baseActivList.Add(base_acti);
		}
	}
	/// <summary>
	/// 加载签到数据
	/// </summary>
	/// <param name="jsonData"></param>
	public void LoadUserBank(JsonData jsonData) {
		// The first call constructs from the JSON; later calls update the same instance, so
		// existing references see the new data.
		if (userBank == null)
		{
			userBank = new User_activityBank(jsonData);
		}
		else
		{
			userBank.SetData(jsonData);
		}
	}

	/// <summary>
	/// 加载作战计划数据
	/// </summary>
	/// <param name="jsonData"></param>
	public void LoadUserPlan(JsonData jsonData){
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				AddUserPlanData(jsonData[i]);
			}
		} else {
            AddUserPlanData(jsonData);
		}
		// Unlike Load, the plan listener fires once after the whole batch, again with null.
		if(onValueChangedUserPlan!=null)
		{
            onValueChangedUserPlan(null);
        }
    }

	/// <summary>
	/// 玩家开服作战的天数
	/// </summary>
    /// <param name="days">days.</param>
	public void setNewActivDays(int days){
		_newActivDays = days;
	}
	public int newActivDays{
		get{
			return _newActivDays;
		}
	}

	/// <summary>
	///  加載作战计划基础
	/// </summary>
	/// <param name="jsonData">Json data.</param>
	public void LoadBasePlan (JsonData jsonData){
		// Replaces the list on every call rather than merging.
		listPlan= new List<Base_plan>();
		Base_plan info;
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				info=new Base_plan(jsonData[i]);
				listPlan.Add(info);
            }
		} else {
            info=new Base_plan(jsonData);
            listPlan.Add(info);
        }
    }

	/// <summary>
	/// 用于更新或者插入数据
	/// </summary>
	/// <param name="jsonData">Data.</param>
    private void AddUserPlanData(JsonData jsonData)
	{
        var pid = (int)jsonData["pid"];
        if (userPlan.ContainsKey(pid) == true)
        {
            userPlan[pid].SetData(jsonData);
        }
        else
        {
            userPlan.Add(pid, new User_plan(jsonData));
        }
    }

	/// <summary>
	/// 获取某个的计划作战数据
	/// </summary>
	/// <returns>The user plan.</returns>
	/// <param name="pid">Pid.</param>
	public User_plan GetUserPlan(int pid){
		// The dictionary indexer throws KeyNotFoundException when pid has not been loaded.
		return userPlan[pid];
    }

	/// <summary>
	///  签到活动奖励单独领取
	/// </summary>
	/// <param name="jsonData"></param>
	public void LoadUserActivityAction(JsonData jsonData) {
		if (userActivityAction == null)
		{
			userActivityAction = new User_activityAction(jsonData);
		}
		else
		{
			userActivityAction.SetData(jsonData);
		}
	}
	
	/// <summary>
	///  得到所有已購買的碼
	/// </summary>
	/// <returns>The data all.</returns>
	public List<User_activity> GetDataAll() {
		// Returns the live list, so callers see later updates and any change they make affects
		// this object.
		return queue;
	}
	
	/// <summary>
	/// 根据类型，得到已经购买的类型，是否充值，否则就是消费 true 充值  false 购买
	/// </summary>
	/// <param name="_isRecharg">If set to <c>true</c> is recharg.</param>
	public User_activity GetDataBuyType(bool  _isRecharg) {
		// aid 1 stands for recharge and aid 2 for spending; the first matching record is returned,
		// or null if none.
		for (int i=0;i<queue.Count;i++)
		{
			if(_isRecharg==true)
			{
				if(queue[i].aid==1)
				{
					return queue[i];
				}
			}
			else
			{
				if(queue[i].aid==2)
				{
					return queue[i];
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// 主界面上提示累计充值，累计消费红点提示，
	/// </summary>
	/// <returns><c>true</c>, if red point for sum was tiped, <c>false</c> otherwise.</returns>
	/// <param name="_isRecharg">If set to <c>true</c> is recharg.</param>
	public bool tipRedPointForSum(bool  _isRecharg) {
		
		// Reads base_activity row 1 for recharge or 2 for spending; no row means no red point.
		Base_activity base_act = Singleton.Instance.DBH.SelectFirstDB<Base_activity>("base_activity", "id="+(_isRecharg?1:2), "");
        if(base_act==null)
		{
			return false;
		}
		
		//注意 base_activity的时间为整形
		long showTimes=base_act.changeTimer(base_act.time_show);
		long sTimes=base_act.changeTimer(base_act.time_s);
		long eTimes=base_act.changeTimer(base_act.time_e);
		long closeTimes=base_act.changeTimer(base_act.time_close);
		
		// The server time must lie within showTimes and closeTimes inclusive and strictly between
		// sTimes and eTimes; a time exactly equal to sTimes returns false.
		if(Singleton.Instance.curServerTime<showTimes || Singleton.Instance.curServerTime>closeTimes)
		{
			//不在显示时间
			return false;
		}
		else
		{
			if(Singleton.Instance.curServerTime<=sTimes || Singleton.Instance.curServerTime>=eTimes)
			{
				//如果是在显示的时间范围，但是不在开始结束时间也不可以
				return false;
			}
		}
		
		User_activity userActivity= GetDataBuyType(_isRecharg);
		if (userActivity == null)
		{
			return false;
		}
		//得到基础活动所对应的礼包梯度
		List<Base_activitySum> _list = Singleton.Instance.DBH.SelectDB<Base_activitySum>("base_activity_sum", _isRecharg?"aid=1":"aid=2", "");
		if (_list == null)
		{
			return false;
		}
		// Any tier not yet claimed whose threshold is reached triggers the dot: with sum 500 and
		// tiers 100 (claimed) and 300 (unclaimed), the 300 tier returns true.
		for (int i=0;i<_list.Count;i++)
		{
			Base_activitySum base_actSum= _list[i];
			if(userActivity.isGet(base_actSum.id)==false)
			{
				if(userActivity.sum>=base_actSum.sum)
				{
					//提示
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 根据编号获取
	/// </summary>
	/// <returns>The section.</returns>
	/// <param name="section">Section.</param>
	public User_activity GetSection(int section) {
		// Throws KeyNotFoundException when that id was never loaded.
		return queue[keys[section]];
	}
	
	/// <summary>
	/// 活动充值，消费商品用添加
	/// </summary>
	/// <param name="jsonData"></param>
	private void AddUserActShop(JsonData jsonData) {
		var id = (int)jsonData["id"];
		if(userActShop.ContainsKey(id) == true) {
			User_activityShop temp = userActShop[id];
			temp.SetData(jsonData);
		} else {
			User_activityShop user_actShop= new User_activityShop(jsonData);
			userActShop[id]=user_actShop;
		}
		
	}	
	
	/// <summary>
	/// 得到某个用户消费或者充值的数据，Aid:活动编号
	/// </summary>
	/// <returns>The user shop.</returns>
	/// <param name="aid">Aid.</param>
	public User_activityShop GetUserShop(int aid) {
		// Returns the first record whose aid matches, in dictionary enumeration order, or null.
		foreach (KeyValuePair<int, User_activityShop> item in userActShop)
		{
			if(item.Value.aid==aid)
			{
				return item.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// 登录奖励提示
	/// </summary>
	/// <returns><c>true</c>, if tip prize bank was gotten, <c>false</c> otherwise.</returns>
	public bool GetBankPrize() {
		if(userBank!=null) {
			int count=userBank.status.Length;
			for(int i=0;i<count;i++)
			{
				// Any status entry equal to 1 means a reward can be claimed; int.Parse throws on a
				// non-numeric entry.
				if(int.Parse(userBank.status[i]) == 1) {
					//表示有可领取奖励
					return true;
				}
			}
		}
		return false;
	}

	
	/// <summary>
	/// 冲级礼获得提示
	/// </summary>
	/// <returns><c>true</c>, if action status was gotten, <c>false</c> otherwise.</returns>
	public bool GetActionStatus() {
		if(userActivityAction != null) {
			long sTime,eTime;
			long curTime=Func.GetServerUnixTimestamp();
			int count=userActivityAction.status.Length;
			// Row 8 of base_activity is fetched once and cached in baseAcitvity for later calls.
			if(baseAcitvity==null)
			{
				baseAcitvity = Singleton.Instance.DBH.SelectFirstDB<Base_activity>("base_activity", "id = 8", "");
			}
			for(int i=0;i<count;i++)
			{
				// Status index i reads propertyDataSeven["i"]; timeS and timeE are added to the
				// current server Unix timestamp, so timeS 0 and timeE 3600 give the window (now,
				// now + 3600), compared strictly against curServerTime.
				sTime=int.Parse(baseAcitvity.propertyDataSeven[i+""]["timeS"].ToString())+curTime;
				eTime=int.Parse(baseAcitvity.propertyDataSeven[i+""]["timeE"].ToString())+curTime;
				if(Singleton.Instance.curServerTime>sTime && Singleton.Instance.curServerTime<eTime)
				{
					// Status "0" or "3" inside its window makes the method return true; any other
					// status moves on to the next index.
					if(userActivityAction.status[i] == "0" ||userActivityAction.status[i]== "3") {
						return true;
					}
					else
					{
						continue;
					}
				}
			}
		}
		return false;
	}
	private Base_activity baseAcitvity;

}
