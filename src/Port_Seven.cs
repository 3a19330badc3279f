using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The seven-day carnival of a new player: base_seven holds four tasks a day; User_seven the
/// player's progress on each (gets: 0 not done, 1 ready to take, 2 taken), User_sevenGamesShop
/// what the server's shop tasks have sold. It runs seven days from the creation day and its
/// prizes can be taken one day more.
/// </summary>
public class Port_Seven : IPort
{
	/// <summary>
	/// The flock prizes: awards[i] is given at flockNum[i] points.
	/// </summary>
	public class SevenFlock
	{
		public string[] awards = new string[0];
		public string[] flockNum = new string[0];
	}

	private List<User_seven> queue = new List<User_seven>();
	private List<User_sevenGamesShop> queueShop = new List<User_sevenGamesShop>();

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserSeven(jsonData[i]);
			}
		}
		else
		{
			AddUserSeven(jsonData);
		}
	}

	private void AddUserSeven(JsonData jsonData)
	{
		int id = (int)jsonData["id"];
		User_seven us = queue.Find(d => d.id == id);
		if (us == null)
		{
			queue.Add(new User_seven(jsonData));
		}
		else
		{
			us.SetData(jsonData);
		}
	}

	public void LoadShop(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserSevenShop(jsonData[i]);
			}
		}
		else
		{
			AddUserSevenShop(jsonData);
		}
	}

	private void AddUserSevenShop(JsonData jsonData)
	{
		int id = (int)jsonData["id"];
		User_sevenGamesShop us = queueShop.Find(d => d.id == id);
		if (us == null)
		{
			queueShop.Add(new User_sevenGamesShop(jsonData));
		}
		else
		{
			us.SetData(jsonData);
		}
	}

	public User_seven GetUserSeven(int sid)
	{
		return queue.Find(d => d.sid == sid);
	}

	public User_sevenGamesShop GetUserSevenShop(int sid)
	{
		return queueShop.Find(d => d.sid == sid);
	}

	private List<Base_seven> listAll;

	/// <summary>
	/// The tasks of the days opened so far.
	/// </summary>
	public List<Base_seven> listBaseSeven
	{
		get
		{
			if (listAll == null)
			{
				listAll = Singleton.Instance.DBH.SelectDB<Base_seven>("base_seven", string.Empty, string.Empty);
			}
			int day = Math.Min(DataPort.user.data.CreateDay, 7);
			return listAll.FindAll(d => d.days <= day);
		}
	}

	/// <summary>
	/// Midnight of the creation day, in server seconds.
	/// </summary>
	private int startTime
	{
		get { return Singleton.Instance.dayZero - (DataPort.user.data.CreateDay - 1) * 86400; }
	}

	public int sevenActEndTime
	{
		get { return startTime + 7 * 86400; }
	}

	public int sevenActAwardTime
	{
		get { return startTime + 8 * 86400; }
	}

	public bool IsOpenActivityCrazy()
	{
		return sevenActAwardTime > Singleton.Instance.curServerTime;
	}

	/// <summary>
	/// From Base_init.sevenAct: the points, comma separated, then one award list a point, each
	/// after a '|'.
	/// </summary>
	public SevenFlock FlockData
	{
		get
		{
			SevenFlock flock = new SevenFlock();
			string s = DataPort.BaseInit.sevenAct;
			if (string.IsNullOrEmpty(s))
			{
				return flock;
			}
			string[] parts = s.Split('|');
			flock.flockNum = parts[0].Split(',');
			flock.awards = new string[parts.Length - 1];
			Array.Copy(parts, 1, flock.awards, 0, parts.Length - 1);
			return flock;
		}
	}

	private bool CanGet(Base_seven bs)
	{
		User_seven us = GetUserSeven(bs.id);
		return us != null && us.gets != null && Array.IndexOf(us.gets, "1") != -1;
	}

	/// <summary>
	/// Whether a task of the day (1-7) has a prize ready.
	/// </summary>
	public bool IsCanGetDay(int day)
	{
		return listBaseSeven.Exists(d => d.days == day && CanGet(d));
	}

	/// <summary>
	/// Whether the day's task on tab index has a prize ready.
	/// </summary>
	public bool IsCanGetDayTab(int day, int index)
	{
		List<Base_seven> list = listBaseSeven.FindAll(d => d.days == day);
		return index < list.Count && CanGet(list[index]);
	}

	/// <summary>
	/// Whether the player owns the n-th hero (from 1) among the flock prizes.
	/// </summary>
	public bool IsHaveActivityHero(int n)
	{
		string[] awards = FlockData.awards;
		int count = 0;
		for (int i = 0; i < awards.Length; i++)
		{
			string[] items = awards[i].Split(',');
			for (int j = 0; j < items.Length; j++)
			{
				if (!items[j].StartsWith("p_"))
				{
					continue;
				}
				count++;
				if (count == n)
				{
					int pid = int.Parse(items[j].Substring(2).Split(':')[0]);
					return DataPort.pet.GetUserPetPID(pid) != null;
				}
			}
		}
		return false;
	}
}
