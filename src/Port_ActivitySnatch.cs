using System;
using System.Collections.Generic;
using LitJson;

public class Port_ActivitySnatch {
	public System.Action<User_activitySnatch> onValueChanged;
	
	private Dictionary<int, int>				keys = new Dictionary<int, int>();
	private List<User_activitySnatch>			queue = new List<User_activitySnatch>();

	~Port_ActivitySnatch() {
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
		// Listeners are notified once after the whole batch, with null.
		if(onValueChanged != null) {
			onValueChanged(null);
		}
	}
	private void AddUserData(JsonData jsonData){
		// Records are keyed by snid, not id.
		var id = (int)jsonData["snid"];
		if(keys.ContainsKey(id) == true) {
			var data = queue[keys[id]];
			data.SetData(jsonData);
		} else {
			keys.Add(id, queue.Count);
			queue.Add(new User_activitySnatch(jsonData));
		}
	}
	
	/// <summary>
	///  得到所有已購買的碼
	/// </summary>
	/// <returns>The data all.</returns>
	public List<User_activitySnatch> GetDataAll() {
		return queue;
	}
	/// <summary>
	/// Gets the data buy I.
	/// </summary>
	/// <returns>The data buy I.</returns>
	/// <param name="_id">_id.</param>
	public User_activitySnatch GetDataBuyID(int _id) {
		// This is a linear scan that returns null when nothing matches, unlike GetSection, which
		// throws.
		for (int i=0;i<queue.Count;i++)
		{
			if(queue[i].snid==_id)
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
	public User_activitySnatch GetSection(int section) {
		// Throws for an unknown snid.
		return queue[keys[section]];
	}
}
