/*
 * Caches the user's star-box records from JSON by id and answers chapter lookups against that
 * cache and the base_area_starBox table. Load accepts one object or an array, updates known ids in
 * place, adds new ones, and raises onValueChange after each record.
 */
using LitJson;
using System;
using System.Collections.Generic;
public class StarBoxPort : IPort
{
	Dictionary<int, User_star_box> queue = new Dictionary<int, User_star_box>();
	public event Action<User_star_box> onValueChange;
	public StarBoxPort()
	{
	}
	~StarBoxPort()
	{
		this.onValueChange = null;
	}

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				this.AddUserStarBox(jsonData[i]);
			}
		}
		else
		{
			this.AddUserStarBox(jsonData);
		}
	}

	private void AddUserStarBox(JsonData jsonData)
	{
		int sqLid = (int)jsonData["id"];
		if (this.queue.ContainsKey(sqLid))
		{
			User_star_box sQL = this.queue[sqLid];
			sQL.SetData(jsonData);
			if (this.onValueChange != null)
			{
				this.onValueChange(sQL);
			}
		}
		else
		{
			this.queue.Add(sqLid, new User_star_box(jsonData));
			if (this.onValueChange != null)
			{
				// A newly added box is reported as null, so listeners receive the actual box only
				// when an existing entry is updated.
				this.onValueChange(null);
			}
		}
	}

	public List<Base_area_starBox> GetBaseStarByCid(int chapter = 1, int copyType = 1)
	{
		List<Base_area_starBox> list = Singleton.Instance.DBH.SelectDB<Base_area_starBox>("base_area_starBox", "cid=" + chapter + " and copyType=" + copyType, " star ASC");
		return list;
	}

	public int MaxStar(int chapter, int copyType)
	{
		List<Base_area_starBox> baseStarByCid = GetBaseStarByCid(chapter, copyType);
		// Rows are sorted by star ascending, so the last row holds the highest star; the chapter
		// and copy type must have at least one row.
		Base_area_starBox sbox = baseStarByCid[baseStarByCid.Count - 1];
		int resultStar = sbox.star;
		return resultStar;
	}

	public User_star_box GetUserStarBoxByCid(int chapter = 1, int copyType = 1)
	{
		User_star_box userBox = null;
		foreach (User_star_box item in this.queue.Values)
		{
			// There is no break, so if several cached boxes match, the last one enumerated is
			// returned.
			if (item.chapter == chapter && item.copyType == copyType)
			{
				userBox = item;
			}
		}
		return userBox;
	}

	public void Destroy()
	{
		this.onValueChange = null;
	}
}
