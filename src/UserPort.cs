/*
 * Holds the logged-in user's record built from server JSON and answers progress checks on its mid
 * entries. The entries are strings of the form "type|number". It also adjusts currency and action
 * values in place, and writes text files under Application.persistentDataPath.
 */
using fastJSON;
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UserPort
{
	public event Action<User> onValueChanged;
	public event Action<bool> onValueChangedMsg;
	public Action<User, JsonData> OnValueChanged;
	public User data;
	private User_pet role;
	/// <summary>
	/// The pet matching data.roleId is fetched from the pet port on first access and cached.
	/// </summary>
	public User_pet Role
	{
		get
		{
			if (this.role == null)
			{
				this.role = DataPort.pet.GetUserPetPID(this.data.roleId);
			}
			return this.role;
		}
	}

	public UserPort()
	{
	}

	~UserPort()
	{
		this.onValueChanged = null;
		this.onValueChangedMsg = null;
		this.OnValueChanged = null;
	}

	public void Load(JsonData jsonData)
	{
		// The first Load only constructs the user and does not raise onValueChanged; later loads
		// update it and raise the event. The OnValueChanged delegate fires on every load and also
		// receives the raw JSON.
		if (this.data == null)
		{
			this.data = new User(jsonData);
		}
		else
		{
			this.data.SetData(jsonData);
			if (this.onValueChanged != null)
			{
				this.onValueChanged(this.data);
			}
		}
		if (this.OnValueChanged != null)
		{
			this.OnValueChanged(this.data, jsonData);
		}
	}

	public User GetUser()
	{
		return this.data;
	}

	public bool HasMid(int opentype, int mid)
	{
		string[] splitMid;
		string tp = "0";
		// Opentype 3 selects prefix "1"; 2 and any other value select "0". For example, opentype 3
		// with mid 12 matches an entry "1|12" and returns true.
		if (opentype == 2)
		{
			tp = "0";
		}
		else if (opentype == 3)
		{
			tp = "1";
		}
		string midStr = mid.ToString();
		for (int i = 0; i < this.data.mid.Length; i++)
		{
			splitMid = this.data.mid[i].ToArray('|', true, true);
			if (splitMid.Length > 1 && splitMid[0].Equals(tp) && splitMid[1].Equals(midStr))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsMissionOpenFun(int opentype, int mid)
	{
		string[] splitMid;
		string tp = "0";
		if (opentype == 2)
		{
			tp = "0";
		}
		else if (opentype == 3)
		{
			tp = "1";
		}
		// Only the first mid entry is read, so data.mid must contain at least one element. Its
		// number must parse as an int.
		splitMid = this.data.mid[0].ToArray('|', true, true);
		if (splitMid.Length > 1)
		{
			// A stored number above mid always counts as open. For example, "0|20" against mid 15
			// returns true.
			if (int.Parse(splitMid[1].ToString()) > mid)
			{
				return true;
			}
			else if (int.Parse(splitMid[1].ToString()) == mid)
			{
				// When the numbers are equal and the prefix is "0": a stored prefix "1" returns
				// true. For opentype 2, the result is the isReceive flag of the first buy-type-1
				// mission, or false when there is none. Other opentypes require the prefix to
				// match.
				if (tp.Equals("0"))
				{
					if (splitMid[0].Equals("1"))
					{
						return true;
					}
					if (opentype == 2)
					{
						User_mission mission = null;
						List<User_mission> misDayList = DataPort.mission.GetAllMissionBuyType(1);
						if (misDayList.Count > 0)
						{
							mission = misDayList[0];
						}
						if (mission != null && mission.isReceive)
						{
							return true;
						}
						return false;
					}
				}
				if (splitMid[0].Equals(tp))
				{
					return true;
				}
			}
		}
		return false;
	}

	public void SetMoney(int _gold = -1, int _spar = -1)
	{
		// -1 is the value that leaves a currency unchanged, so a currency cannot be set to -1
		// here.
		if (_gold != -1)
		{
			this.data.gold = _gold;
		}
		if (_spar != -1)
		{
			this.data.spar = _spar;
		}
	}

	public void AddMoney(int _gold = 0, int _spar = 0)
	{
		this.data.gold += _gold;
		this.data.spar += _spar;
	}


	public void SetAction(int _action)
	{
		this.data.action = _action;
	}

	public void AddAction(int _action)
	{
		this.data.action += _action;
	}
	public void AddAward(JsonData _obj, bool _isUpdate = false)
	{
	}

	public void SubAward(JsonData _obj, bool _isUpdate = false)
	{
	}

	public void CreateText(string path, string info,bool add)
	{
		FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "//" + path);
		StreamWriter sw ;
		// The file is recreated when it does not exist or when add is false; otherwise the line is
		// appended.
		if (!fileInfo.Exists || !add)
		{
			sw = fileInfo.CreateText();
		}
		else
		{
			sw = fileInfo.AppendText();
		}
		sw.WriteLine(info);
		sw.Close();
	}

	public void CreateTextUID()
	{
		this.CreateText("uid.txt", DataPort.user.data.uid.ToString(),false);		
	}
}
