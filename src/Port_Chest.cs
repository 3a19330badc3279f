/*
 * Tracks common chest records keyed by the id in element 0 of each string array. Each one is
 * created or updated in place, then passed to onValueChanged. LoadUserChest replaces the single
 * userChest and reports it through onValueChangedUserChest. ClearData resets the keyed records
 * only.
 */
using System.Collections.Generic;
using LitJson;
using System;
//宝箱
public class Port_Chest 
{
	
	public event System.Action<User_chest_common> onValueChanged;
	public event System.Action<User_chest> onValueChangedUserChest;
	public List<User_chest_common> queueNotSort = new List<User_chest_common>();
	public Dictionary<int, User_chest_common> queue = new Dictionary<int, User_chest_common> ();
	
	~Port_Chest()
	{
		onValueChanged = null;
	}
	
	public void LoadUserChestCommon(string[] jsonData)
	{
		
		AddUserChest(jsonData);
		
		
	}

	/// <summary>
	/// The collections are replaced rather than cleared, so references taken earlier keep the old
	/// entries.
	/// </summary>
	public void ClearData() {
		queueNotSort = new List<User_chest_common>();
		queue = new Dictionary<int, User_chest_common> ();
	}
	
	private void AddUserChest(string[] jsonData)
	{
		// Element 0 is the key, and int.Parse throws FormatException if it is not numeric.
		int id = int.Parse (jsonData [0]);
		if (queue.ContainsKey (id)) {
			
			User_chest_common copy = queue [id];
			copy.SetData (jsonData);
			if(onValueChanged != null)
			{
				onValueChanged(copy);
			}
		} else {
			User_chest_common bossCopy = new User_chest_common (jsonData);
			queue.Add (id, bossCopy);
			queueNotSort.Add (bossCopy);
			if(onValueChanged != null)
			{
				onValueChanged(bossCopy);
			}
		}
	}
	
	public void LoadUserChest(LitJson.JsonData jsonData){
		
		// A new instance is created on every load instead of updating the old one.
		userChest = new User_chest(jsonData);
		if(onValueChangedUserChest != null)
		{
			onValueChangedUserChest(userChest);
		}
	}

	public User_chest userChest;
	public int chestET;
	public int buyChestET;//购买宝箱的时间
}
