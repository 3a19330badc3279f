/*
 * Holds draw-related data and helpers. BaseBoxShowCB turns the base_boxshow JSON into lists of
 * base hero and equipment records, GetHeroSkill and GetPetAwardData look records up in the
 * database, and PumpHeroCard sends a draw request. The sort methods order prize strings or
 * soul-stone lists in place with two bubble-sort passes, first by id and then by quality. Because
 * each pass swaps only on a strict difference, the second pass keeps the id order inside each
 * quality.
 */
using System.Collections.Generic;
using System;


//抽卡model
public class DrawCardModel
{
	public int petId;
	public int addSameStoneNum;
	//抽出的卡
	public List<Base_pet> BaseDrawHeroCard = new List<Base_pet>();
	public List<Base_equip> BaseDrawEquipCard = new List<Base_equip>();

	public DrawCardModel()
	{
	}

	/// <summary>
	/// base_boxshow
	/// </summary>
	public void BaseBoxShowCB(LitJson.JsonData obj)
	{
		// Falls back to a fresh JsonData when base_boxshow is absent.
		var baseObj = new LitJson.JsonData();
		if (obj.Keys.Contains("base_boxshow"))
		{
			baseObj = obj["base_boxshow"];
		}

		if (baseObj.Keys.Contains("pet"))
		{
			GetBaseShowHeroData(baseObj["pet"].ToString());
		}

		if (baseObj.Keys.Contains("equip"))
		{
			GetBaseShowEquipData(baseObj["equip"].ToString());
		}
	}

	//获得可能抽出的英雄卡
	private void GetBaseShowHeroData(string showPetStr)
	{
		string[] showPetArr = showPetStr.ToArray(',', true, true);
		foreach (string item in showPetArr)
		{
			// Entries are expected to use a hero type (smallPet, p or pp); an unknown type yields
			// null, which is added as is.
			Base_pet basePetData = (Base_pet)getBaseDataByItem(item);
			BaseDrawHeroCard.Add(basePetData);
		}
	}

	//获得装备卡
	private void GetBaseShowEquipData(string showEquipStr)
	{
		string[] showEquipArr = showEquipStr.ToArray(',', true, true);
		foreach (string item in showEquipArr)
		{
			Base_equip basePetData = (Base_equip)getBaseDataByItem(item);
			BaseDrawEquipCard.Add(basePetData);
		}
	}

	private object getBaseDataByItem(string item)
	{
		Dictionary<string, string> itemDic = Singleton.Instance.func.SpliteStr(item);
		object re = null;
		if (itemDic.ContainsKey("type") && itemDic.ContainsKey("id"))
		{
			string type = itemDic["type"].ToString();
			// int.Parse throws if id is not numeric.
			int index = int.Parse(itemDic["id"].ToString());
			switch (type)
			{
				// card reads the same Base_item table as the item group below.
				case "card":
					re = Singleton.Instance.DBH.GetBaseData<Base_item>(index);
					break;
				case "item":
				case "i":
				case "gold":
				case "spar":
				case "soul":
				case "heart":
				case "exp":
				case "action":
					re = Singleton.Instance.DBH.GetBaseData<Base_item>(index);
					break;
				case "equip":
				case "ue":
					re = Singleton.Instance.DBH.GetBaseData<Base_equip>(index);
					break;
				case "skill":
					re = Singleton.Instance.DBH.GetBaseData<Base_skill>(index);
					break;
				case "smallPet":
				case "p":
				case "pp":
					re = Singleton.Instance.DBH.GetBaseData<Base_pet>(index);
					break;
			}
		}
		// An item without both type and id, or with an unlisted type, returns null.
		return re;
	}

	public Base_skill GetHeroSkill(string skillStr, int type)
	{
		Base_skill re = null;
		string[] skills = skillStr.ToArray(',', true, true);
		foreach (string skill in skills)
		{
			Base_skill skillData = Singleton.Instance.DBH.GetBaseData<Base_skill>(
				System.Convert.ToInt32(skill));
			// Returns the first listed skill whose type matches, or null when none does; each id
			// must parse as an integer.
			if (skillData != null && skillData.type == type)
			{
				re = skillData;
				break;
			}
		}

		return re;
	}

	/// <summary>
	/// pumpHeroCard
	/// </summary>
	public void PumpHeroCard(string callFunc, Action<LitJson.JsonData> callBack)
	{
		DataPort.titleRecevie.Close();
		LitJson.JsonData param = new LitJson.JsonData();
		// The request carries an empty parameter object; callFunc names the API call and callBack
		// receives the reply.
		SocketController.api(callFunc, param, callBack, true);
	}

	/// <summary>
	/// 获得宠物奖励数据
	/// </summary>
	/// <param name="award">Award.</param>
	public Base_pet GetPetAwardData(string award)
	{
		Dictionary<string, string> itemDic = Singleton.Instance.func.SpliteStr(award);
		Base_pet re = null;
		if (itemDic.ContainsKey("type") && itemDic.ContainsKey("id") && itemDic.ContainsKey("star"))
		{
			string type = itemDic["type"].ToString();
			int index = int.Parse(itemDic["id"].ToString());
			int st = int.Parse(itemDic["star"].ToString());
			switch (type)
			{
				case "smallPet":
				case "p":
				case "pp":
					// Looks up the base_pet row by p_id and star. Any other type, or a missing
					// type, id or star, gives null.
					re = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "p_id = " + index +
																					" and star= " + st, string.Empty);
					break;
			}
		}

		return re;
	}


	#region 抽出的卡牌排序
	/// <summary>
	/// 由高到低排序：先按品质高到低排列，品质相同的再　按稀有度高到低排列
	/// </summary>
	/// <param name="prizes">Prizes.</param>
	public void SortPrizeHighToLow(string[] prizes)
	{
		string tmpPrize;

		for (int i = 0; i < prizes.Length - 1; i++)
		{
			for (int j = 0; j < prizes.Length - i - 1; j++)
			{
				// Each comparison queries the database twice, so n prizes cost about n² lookups.
				Base_pet op = GetPetAwardData(prizes[j]);
				Base_pet np = GetPetAwardData(prizes[j + 1]);
				// The first pass sorts by descending id, and the pass below by descending quality,
				// so equal qualities stay in descending id. Example: (id 5, q 2), (id 9, q 1), (id
				// 7, q 2) end as 7, 5, 9.
				if (op.id < np.id)
				{
					tmpPrize = prizes[j];
					prizes[j] = prizes[j + 1];
					prizes[j + 1] = tmpPrize;
				}
			}
		}

		for (int i = 0; i < prizes.Length - 1; i++)
		{
			for (int j = 0; j < prizes.Length - i - 1; j++)
			{
				Base_pet op = GetPetAwardData(prizes[j]);
				Base_pet np = GetPetAwardData(prizes[j + 1]);
				if (op.quality < np.quality)
				{
					tmpPrize = prizes[j];
					prizes[j] = prizes[j + 1];
					prizes[j + 1] = tmpPrize;
				}
			}
		}
	}

	/// <summary>
	/// 由低到高排序：先按品质低到高排列，品质相同的再　按稀有度低到高排列
	/// </summary>
	/// <param name="prizes">Prizes.</param>
	public void SortPrizeLowToHigh(string[] prizes)
	{
		string tmpPrize;

		for (int i = 0; i < prizes.Length - 1; i++)
		{
			for (int j = 0; j < prizes.Length - i - 1; j++)
			{
				Base_pet op = GetPetAwardData(prizes[j]);
				Base_pet np = GetPetAwardData(prizes[j + 1]);
				// Mirror of SortPrizeHighToLow, sorting by ascending id and then by ascending
				// quality.
				if (op.id > np.id)
				{
					tmpPrize = prizes[j];
					prizes[j] = prizes[j + 1];
					prizes[j + 1] = tmpPrize;
				}
			}
		}

		for (int i = 0; i < prizes.Length - 1; i++)
		{
			for (int j = 0; j < prizes.Length - i - 1; j++)
			{
				Base_pet op = GetPetAwardData(prizes[j]);
				Base_pet np = GetPetAwardData(prizes[j + 1]);
				if (op.quality > np.quality)
				{
					tmpPrize = prizes[j];
					prizes[j] = prizes[j + 1];
					prizes[j + 1] = tmpPrize;
				}
			}
		}
	}

	//碎片集合排序
	public void SortCardByIdLowToHigh(List<UserPetSoulStone> cards)
	{
		UserPetSoulStone tmpPrize;

		for (int i = 0; i < cards.Count - 1; i++)
		{
			// A null at index i stops the whole pass.
			if (cards[i] == null)
			{
				break;
			}

			for (int j = 0; j < cards.Count - i - 1; j++)
			{
				// Ordering uses the base hero behind each pid, taken from DataPort.pet.
				User_pet op = DataPort.pet.GetUserPetPID(cards[j].pid);
				User_pet np = DataPort.pet.GetUserPetPID(cards[j + 1].pid);
				if (op.BasePet.id > np.BasePet.id)
				{
					tmpPrize = cards[j];
					cards[j] = cards[j + 1];
					cards[j + 1] = tmpPrize;
				}
			}
		}

		for (int i = 0; i < cards.Count - 1; i++)
		{
			if (cards[i] == null)
			{
				break;
			}

			for (int j = 0; j < cards.Count - i - 1; j++)
			{
				User_pet op = DataPort.pet.GetUserPetPID(cards[j].pid);
				User_pet np = DataPort.pet.GetUserPetPID(cards[j + 1].pid);
				if (op.BasePet.quality > np.BasePet.quality)
				{
					tmpPrize = cards[j];
					cards[j] = cards[j + 1];
					cards[j + 1] = tmpPrize;
				}
			}
		}
	}

	//碎片集合排序
	public void SortCardByIdHighToLow(List<UserPetSoulStone> cards)
	{
		UserPetSoulStone tmpPrize;

		for (int i = 0; i < cards.Count - 1; i++)
		{
			if (cards[i] == null)
			{
				break;
			}

			for (int j = 0; j < cards.Count - i - 1; j++)
			{
				User_pet op = DataPort.pet.GetUserPetPID(cards[j].pid);
				User_pet np = DataPort.pet.GetUserPetPID(cards[j + 1].pid);
				// Sorts by descending base id; the pass below then sorts by descending quality.
				if (op.BasePet.id < np.BasePet.id)
				{
					tmpPrize = cards[j];
					cards[j] = cards[j + 1];
					cards[j + 1] = tmpPrize;
				}
			}
		}

		for (int i = 0; i < cards.Count - 1; i++)
		{
			if (cards[i] == null)
			{
				break;
			}

			for (int j = 0; j < cards.Count - i - 1; j++)
			{
				User_pet op = DataPort.pet.GetUserPetPID(cards[j].pid);
				User_pet np = DataPort.pet.GetUserPetPID(cards[j + 1].pid);
				if (op.BasePet.quality < np.BasePet.quality)
				{
					tmpPrize = cards[j];
					cards[j] = cards[j + 1];
					cards[j + 1] = tmpPrize;
				}
			}
		}
	}

	public List<bool> CardMark(List<UserPetSoulStone> stone)
	{
		List<bool> re = new List<bool>();
		// Starts at 0, so the first stone is marked unless its user pet's pid is 0.
		int pid = 0;

		for (int i = 0; i < stone.Count; i++)
		{
			UserPetSoulStone s = stone[i];
			User_pet up = DataPort.pet.GetUserPetPID(s.pid);
			// Marks the first stone of each run of equal pid, skipping stones flagged isPet.
			// Example: pids [3, 3, 7] with none flagged isPet give [true, false, true].
			if (pid != up.pid && !s.isPet)
			{
				re.Add(true);
			}
			else
			{
				re.Add(false);
			}

			pid = up.pid;
		}

		return re;
	}
	#endregion
}

public class UserPetSoulStone
{
	public int pid { get; set; }

	public int card { get; set; }

	public bool isPet { get; set; }

	public UserPetSoulStone()
	{
	}

	/// <summary>
	/// Copies pid and card from the user pet; isPet stays false.
	/// </summary>
	public UserPetSoulStone(User_pet upet)
	{
		this.pid = upet.pid;
		this.card = upet.card;
	}
}
