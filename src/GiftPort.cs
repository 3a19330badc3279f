/*
 * Keeps User_gift entries keyed by their "iid" field and fills them through Load from a JSON array
 * or a single object. An iid that is already known is updated in place and reported through
 * onValueChanged, while a new one is only stored.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GiftPort  {

	private Dictionary<int, User_gift> queue = new Dictionary<int, User_gift>();

	public event System.Action<User_gift> onValueChanged;

	~GiftPort()
	{
		this.onValueChanged = null;
	}

	public void Load( JsonData jsonData )
	{
		if(jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++) 
			{
				this.AddUserAchieve(jsonData[i]);
			}
		}
		else
		{
			this.AddUserAchieve(jsonData);
		}
		
	}
	
	private void AddUserAchieve(JsonData jsonData)
	{
		int id = (int)jsonData["iid"];
		
		// update the data of existed user item			
		if (this.queue.ContainsKey(id))
		{
			User_gift ua = this.queue[id];
			ua.SetData(jsonData);
			
			if (this.onValueChanged != null)
			{
				this.onValueChanged(ua);	
			}
		} 
		else
		{
			this.queue.Add(id, new User_gift(jsonData));
		}
	}
	
	public User_gift GetUserAchieve(int id)
	{
		if (this.queue.ContainsKey(id)) {
			return queue[id];	
		}
			
		return null;
		
	}

	/// <summary>
	/// Returns the live dictionary, so changes a caller makes to it change this store.
	/// </summary>
	public Dictionary<int, User_gift> GetUserAchieves(){
		return this.queue;
	}

}
