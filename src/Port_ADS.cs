/*
 * Collects ad records from server JSON, kept in arrival order. Load takes either an array or a
 * single object. Each record is matched by id and updated in place when already present, or
 * appended otherwise. Either way onValueChanged is raised with that one record.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_ADS {
	public event System.Action<User_ads> onValueChanged;
	/// <summary>
	/// 未经过排序的广告数据
	/// </summary>
	public List<User_ads>	queueNotSort = new List<User_ads>();

	/// <summary>
	/// The finalizer only drops the event's subscribers.
	/// </summary>
	~Port_ADS() {
		onValueChanged = null;
	}

    /// <summary>
    /// 加载
    /// </summary>
    /// <param name="jsonData"></param>
	public void Load(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(var i = 0; i < jsonData.Count; i++) {
				AddUserADS(jsonData[i]);
			}
		} else {
            AddUserADS(jsonData);
		}
	}

	private void AddUserADS(JsonData jsonData)
	{
		var adsId = (int)jsonData["id"];
		bool isContains = false;
		// Linear scan that stops at the first record with the same id.
		for (int i=0;i<queueNotSort.Count;i++)
		{
			if (queueNotSort[i].id==adsId)
			{
				User_ads userAds = queueNotSort[i];
				userAds.SetData(jsonData);
				if(onValueChanged!=null)
				{
					onValueChanged(userAds);
				}
				isContains = true;
				break;
			}
		}
		// 如果不包含直接添加进去
		if (!isContains)
		{
			var userAds = new User_ads(jsonData);
			queueNotSort.Add(userAds);
			if(onValueChanged!=null)
			{
				onValueChanged(userAds);
			}
		}
    }
}
