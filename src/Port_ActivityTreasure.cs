using System;
using System.Collections.Generic;
using LitJson;

public class Port_ActivityTreasure {
	public System.Action<User_activityTreasure> onValueChanged;
	
	private Dictionary<int, int>					keys = new Dictionary<int, int>();
	private List<User_activityTreasure>			queue = new List<User_activityTreasure>();

	~Port_ActivityTreasure() {
		onValueChanged = null;
	}
	
	/// <summary>
	/// 加载 充值，消费商品的基础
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
		if(keys.ContainsKey(id) == true) {
            var data = queue[keys[id]];
			data.SetData(jsonData);
		} else {
			keys.Add(id, queue.Count);
			queue.Add(new User_activityTreasure(jsonData));
		}
		if(onValueChanged != null) {
			onValueChanged(null);
		}
		if(queue.Count>0)
		{
            // The countdown timer uses key "activityTreasure" and follows only queue[0]. It is
            // re-registered after every added record.
            Singleton.Instance.globalTimer.AddTimer("activityTreasure", (float)queue[0].ETNow, SingleCountDown);
        }
    }

	void SingleCountDown(float obj,string key)
	{
		// The timer callback writes the remaining time back to the first record as a truncated
		// int.
		queue[0].ETNow = (int)obj;
	}
	
	/// <summary>
	///  得到所有已購買的碼
	/// </summary>
	/// <returns>The data all.</returns>
	public List<User_activityTreasure> GetDataAll() {
		return queue;
	}

	/// <summary>
	///  获取用户中奖伙伴
	/// </summary>
	/// <returns>The user one.</returns>
	public User_activityTreasure GetUserOne(){
		for (int i = 0; i < queue.Count; i++) {
			if(queue[i].uid == DataPort.user.data.uid)
			{
				return queue[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// 根据编号获取
	/// </summary>
	/// <returns>The section.</returns>
	/// <param name="section">Section.</param>
	public User_activityTreasure GetSection(int section) {
		return queue[keys[section]];
	}
}

public class Port_ActivityTreasureLog {
	public System.Action<User_activityTreasureLog> onValueChanged;
	
	private Dictionary<int, int>				keys = new Dictionary<int, int>();
	private List<User_activityTreasureLog>				queue = new List<User_activityTreasureLog>();
	
	~Port_ActivityTreasureLog() {
		onValueChanged = null;
	}
	
	/// <summary>
	/// 加载 充值，消费商品的基础
	/// </summary>
	/// <param name="jsonData"></param>
	public void Load(JsonData jsonData) {
		if (jsonData == null)
		{
			return;
		}
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				AddUserData(jsonData[i]);
			}
		} else {
            AddUserData(jsonData);
		}
	}
	private void AddUserData(JsonData jsonData){
		// Only one record is ever kept: the first load creates it and later loads overwrite it
		// whatever their id, so keys holds that record's id alone.
		if (queue.Count == 0)
		{
			queue.Add(new User_activityTreasureLog(jsonData));
		}
		else
		{
			queue[0].SetData(jsonData);
		}
		keys.Clear();
		keys.Add(queue[0].id, 0);
		if(onValueChanged != null) {
			onValueChanged(queue[0]);
		}
	}
	
	/// <summary>
	///  得到所有已購買的碼
	/// </summary>
	/// <returns>The data all.</returns>
	public List<User_activityTreasureLog> GetDataAll() {
		return queue;
	}
	
	/// <summary>
	/// 根据编号获取
	/// </summary>
	/// <returns>The section.</returns>
	/// <param name="section">Section.</param>
	public User_activityTreasureLog GetSection(int section) {
		return queue[keys[section]];
	}
	
}
