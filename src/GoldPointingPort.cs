/*
 * Keeps User_gold_pointing entries keyed by their "id" field, loaded from a JSON array or a single
 * object. After each add or update, subscribers receive the current entry count rather than the
 * changed entry.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GoldPointingPort : IPort {

	private Dictionary<int, User_gold_pointing> queue = new Dictionary<int, User_gold_pointing>();

	public event System.Action<int> onValueChanged;

	public GoldPointingPort(){
	}

	~GoldPointingPort()
	{
		this.onValueChanged = null;
	}

	public void Load( JsonData jsonData )
	{
		if(jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++) 
			{
				this.AddUserGoldPointing(jsonData[i]);
			}
		}
		else
		{
			this.AddUserGoldPointing(jsonData);
		}
		
	}
	
	private void AddUserGoldPointing(JsonData jsonData)
	{
		int id = (int)jsonData["id"];
		
		// update the data of existed user item			
		if (this.queue.ContainsKey(id))
		{
			User_gold_pointing ua = this.queue[id];
			ua.SetData(jsonData);
		} 
		else
		{
			this.queue.Add(id, new User_gold_pointing(jsonData));
		}
		// Raised for new and updated ids alike, so loading three new ids into an empty store fires
		// it with 1, 2 and 3.
		if (this.onValueChanged != null){
			this.onValueChanged(this.queue.Count);	
		}
	}
	
	/// <summary>
	/// Copies the values, so callers can change the list without touching the store.
	/// </summary>
	public List<User_gold_pointing> GetAllUserGoldPoint(){
		List<User_gold_pointing> list=new List<User_gold_pointing>();
		foreach(User_gold_pointing gol in this.queue.Values){
			list.Add(gol);
		}
		return list;
	}

	public void Destroy(){
		this.onValueChanged=null;
	}
}
