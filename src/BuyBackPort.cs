using System;
using System.Collections.Generic;
using LitJson;

public class BuyBackPort
{
	~BuyBackPort()
	{
		onValueChanged = null;
	}

	public Action<User_buyback> onValueChanged;

	public List<User_buyback> UserBuyback = new List<User_buyback>();

	private List<Base_buyback> _listBase;

	public List<Base_buyback> ListBase
	{
		get
		{
			if (_listBase == null)
			{
				_listBase = Singleton.Instance.DBH.SelectDB<Base_buyback>("base_buyback", string.Empty, string.Empty);
			}
			return _listBase;
		}
	}

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserData(jsonData[i]);
			}
		}
		else
		{
			AddUserData(jsonData);
		}
	}

	private void AddUserData(JsonData jsonData)
	{
		int id = int.Parse(jsonData["id"].ToString());
		User_buyback ub = UserBuyback.Find(p => p.id == id);
		if (ub == null)
		{
			ub = new User_buyback(jsonData);
			UserBuyback.Add(ub);
		}
		else
		{
			ub.SetData(jsonData);
		}
		if (onValueChanged != null) onValueChanged(ub);
	}
}
