using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's runes (User_rune, by runeId) and the rune tables: base_rune, and base_runeUpgrade,
/// which names the six runes (and how many of each) a pet type wears at each grow stage.
/// </summary>
public class Port_Rune : IPort
{
	~Port_Rune()
	{
		onValueChangedN = null;
	}

	public Action onValueChangedN;

	private List<User_rune> queue = new List<User_rune>();

	private List<Base_rune> listBase;
	public List<Base_rune> ListBase
	{
		get
		{
			if (listBase == null)
			{
				listBase = Singleton.Instance.DBH.SelectDB<Base_rune>("base_rune", string.Empty, string.Empty);
			}
			return listBase;
		}
	}

	private List<Base_runeUpgrade> listBaseRuneUpgrade;
	public List<Base_runeUpgrade> ListBaseRuneUpgrade
	{
		get
		{
			if (listBaseRuneUpgrade == null)
			{
				listBaseRuneUpgrade = Singleton.Instance.DBH.SelectDB<Base_runeUpgrade>("base_runeUpgrade", string.Empty, string.Empty);
			}
			return listBaseRuneUpgrade;
		}
	}

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserRune(jsonData[i]);
			}
		}
		else
		{
			AddUserRune(jsonData);
		}
		if (onValueChangedN != null) onValueChangedN();
	}

	private void AddUserRune(JsonData jsonData)
	{
		int id = (int)jsonData["id"];
		User_rune ur = queue.Find(r => r.id == id);
		if (ur == null)
		{
			queue.Add(new User_rune(jsonData));
		}
		else
		{
			ur.SetData(jsonData);
		}
	}

	public List<User_rune> GetAll()
	{
		return queue;
	}

	public User_rune getUserRune(int runeId)
	{
		return queue.Find(r => r.runeId == runeId);
	}

	public Base_rune SelectFirstBase(int id)
	{
		return ListBase.Find(d => d.id == id);
	}

	public Base_runeUpgrade SelectFirstBaseRuneUpgrade(int grow, int type)
	{
		return ListBaseRuneUpgrade.Find(d => d.grow == grow && d.type == type);
	}

	/// <summary>
	/// How many of the rune in slot index the pet's next stage asks for.
	/// </summary>
	public int GetNeedRuneNum(int index, User_pet up)
	{
		Base_runeUpgrade ru = SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.BasePet.type);
		if (ru == null || index >= ru.runeNumList.Count)
		{
			return 0;
		}
		return ru.runeNumList[index];
	}

	/// <summary>
	/// True once every rune slot of the pet is filled, so it can rise a stage.
	/// </summary>
	public bool isCheckWearRuneEnough(User_pet up)
	{
		if (up.rune == null)
		{
			return false;
		}
		for (int i = 0; i < up.rune.Length; i++)
		{
			if (up.rune[i] == "0")
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The stats the pet's runes give, from its property text.
	/// </summary>
	public Property RuneProperty(string property)
	{
		Property p = new Property();
		p.InitValueFromJson(property);
		return p;
	}
}
