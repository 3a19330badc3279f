/*
 * Keeps two logs of snatch records, a general one and the player's own, each holding at most ten
 * entries sorted by descending id. Load and LoadMy upsert every record of the payload into their
 * own list. Only after the whole batch do they notify onValueChanged once, passing null rather
 * than a record.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_ActivitySnatchLog {
	public System.Action<User_activitySnatchLog> onValueChanged;
	
	private List<User_activitySnatchLog>			queue = new List<User_activitySnatchLog>();
	private List<User_activitySnatchLog>			queueMy = new List<User_activitySnatchLog>();
	~Port_ActivitySnatchLog() {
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
		if(onValueChanged != null) {
			onValueChanged(null);
		}
	}

	/// <summary>
	/// 加载 充值，消费商品的基础
	/// </summary>
	/// <param name="jsonData"></param>
	public void LoadMy(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				AddUserDataMy(jsonData[i]);
			}
		} else {
			AddUserDataMy(jsonData);
		}
		if(onValueChanged != null) {
			onValueChanged(null);
		}
	}


	private void AddUserData(JsonData jsonData){
		var id = (int)jsonData["id"];
		var index = -1;
		// The scan keeps the last matching index; a match is updated in place, otherwise the
		// record is appended.
		for(var i = 0; i < queue.Count; i++) {
			if(queue[i].id == id) {
				index = i;
			}
		}
		if(index != -1) {
			queue[index].SetData(jsonData);
		} else {
			queue.Add(new User_activitySnatchLog(jsonData));
		}
		// After each record the list is re-sorted highest id first and cut to ten: with ids 20
		// down to 11 stored, adding 25 drops 11, while adding 5 drops 5 itself.
		queue.Sort((a, b) => {
			if(a.id > b.id) {
				return -1;
			}
			if(a.id < b.id) {
				return 1;
			}
			return 0;
		});
		if(queue.Count > 10) {
			queue.RemoveRange(10, queue.Count - 10);
		}
	}

	private void AddUserDataMy(JsonData jsonData){
		var id = (int)jsonData["id"];
		var index = -1;
		for(var i = 0; i < queueMy.Count; i++) {
			if(queueMy[i].id == id) {
				index = i;
			}
		}
		if(index != -1) {
			queueMy[index].SetData(jsonData);
		} else {
			queueMy.Add(new User_activitySnatchLog(jsonData));
		}
		// Same ordering and ten-entry limit as the general log, applied to the player's own list.
		queueMy.Sort((a, b) => {
			if(a.id > b.id) {
				return -1;
			}
			if(a.id < b.id) {
				return 1;
			}
			return 0;
		});
		if(queueMy.Count > 10) {
			queueMy.RemoveRange(10, queueMy.Count - 10);
		}
	}

	
	/// <summary>
	///  得到所有已購買的碼
	/// </summary>
	/// <returns>The data all.</returns>
	public List<User_activitySnatchLog> GetDataAll() {
		// Both getters return the live lists, which later loads change.
		return queue;
	}

	/// <summary>
	///  我的所有记录
	/// </summary>
	/// <returns>The data my.</returns>
	public List<User_activitySnatchLog> GetDataMy() {
		return queueMy;
	}
}
