using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One piece of equipment the player owns: eid names its base_equip row, position the hero slot it
/// is worn in (0: in the bag), rank and energy its refining, gem the base gem ids in its sockets,
/// comma separated ("0": empty).
/// </summary>
public class User_equip : IEquipStrengthenable
{
	public int id { get; set; }
	public int uid { get; set; }
	public int eid { get; set; }
	public int lv { get; set; }
	public int exp { get; set; }
	public int rank { get; set; }
	public int energy { get; set; }
	public int riselv { get; set; }
	public int position { get; set; }
	public int num { get; set; }
	public string gem = string.Empty;

	private User_equip()
	{
	}

	public User_equip(JsonData data)
	{
		SetData(data);
	}

	public void SetData(JsonData data)
	{
		IDictionary ti = data;
		if (ti.Contains("id"))
			id = int.Parse(data["id"].ToString());
		if (ti.Contains("uid"))
			uid = int.Parse(data["uid"].ToString());
		if (ti.Contains("eid"))
			eid = int.Parse(data["eid"].ToString());
		if (ti.Contains("lv"))
			lv = int.Parse(data["lv"].ToString());
		if (ti.Contains("exp"))
			exp = int.Parse(data["exp"].ToString());
		if (ti.Contains("rank"))
			rank = int.Parse(data["rank"].ToString());
		if (ti.Contains("energy"))
			energy = int.Parse(data["energy"].ToString());
		if (ti.Contains("riselv"))
			riselv = int.Parse(data["riselv"].ToString());
		if (ti.Contains("position"))
			position = int.Parse(data["position"].ToString());
		if (ti.Contains("num"))
			num = int.Parse(data["num"].ToString());
		if (ti.Contains("gem"))
			gem = data["gem"].ToString();
	}

	public User_equip Copy()
	{
		return new User_equip() {
			id = id, uid = uid, eid = eid, lv = lv, exp = exp, rank = rank, energy = energy,
			riselv = riselv, position = position, num = num, gem = gem
		};
	}

	public Base_equip BaseEquip
	{
		get { return DataPort.equip.ListBaseEquip.Find(d => d.id == eid); }
	}

	public Base_equip_lv BaseEquipLv
	{
		get
		{
			Base_equip be = BaseEquip;
			return be == null ? null : DataPort.equip.ListBaseEquipLv.Find(d => d.quality == be.quality);
		}
	}

	/// <summary>
	/// The row's stats plus propertyUp for each level above 1.
	/// </summary>
	public Property BaseProperty
	{
		get
		{
			Base_equip be = BaseEquip;
			Property p = new Property(be);
			if (lv > 1)
			{
				Property up = new Property();
				up.InitValueFromJson(be.propertyUp);
				p += up * (lv - 1);
			}
			return p;
		}
	}

	/// <summary>
	/// The refining bonus, a fraction of BaseProperty: coe of the rank's refine row lists the
	/// bonus at no energy and after each filled segment of GameConfig.EQUIP_REFINE_EXP_TOTAL.
	/// </summary>
	public float RankCoefficient
	{
		get
		{
			Base_equip be = BaseEquip;
			Base_equip_refine ber = DataPort.equip.ListBaseEquipRefine.Find(d => d.quality == be.quality && d.rank == rank);
			if (ber == null || string.IsNullOrEmpty(ber.coe))
				return 0f;
			string[] items = ber.coe.Split('|');
			int filled = 0;
			if (ber.exp > 0)
			{
				float rankPer = 1f * energy / ber.exp;
				while (filled < GameConfig.EQUIP_REFINE_EXP_TOTAL.Length && rankPer >= GameConfig.EQUIP_REFINE_EXP_TOTAL[filled])
					filled++;
			}
			if (filled >= items.Length)
				filled = items.Length - 1;
			return float.Parse(items[filled]);
		}
	}

	/// <summary>
	/// The socketed gems by socket position.
	/// </summary>
	public Dictionary<int, User_gem> Gems
	{
		get
		{
			Dictionary<int, User_gem> gems = new Dictionary<int, User_gem>();
			string[] data = GemData();
			for (int i = 0; i < data.Length; i++)
			{
				int gid;
				if (int.TryParse(data[i], out gid) && gid > 0)
					gems.Add(i, new User_gem(gid, 1));
			}
			return gems;
		}
	}

	public string[] GemData()
	{
		return gem == string.Empty ? new string[0] : gem.Split(',');
	}

	public int GetGemNum()
	{
		return Gems.Count;
	}

	public bool HasEmptySlot()
	{
		Base_equip_lv bel = BaseEquipLv;
		return bel != null && GetGemNum() < bel.slot;
	}

	public Property GemProperty
	{
		get
		{
			Property p = new Property();
			foreach (User_gem ug in Gems.Values)
			{
				Property g = new Property();
				g.InitValueFromJson(ug.BaseGem.property);
				p += g;
			}
			return p;
		}
	}

	/// <summary>
	/// BaseProperty raised by the refining bonus, plus the gems.
	/// </summary>
	public Property Property
	{
		get
		{
			Property p = BaseProperty;
			return p + p * RankCoefficient + GemProperty;
		}
	}

	public int SortOrder
	{
		get { return (int)Property.FightPower; }
	}

	public int TotalExp
	{
		get { return DataPort.equip.GetEquipExp(this); }
	}

	public int EquipStrengthenPartType
	{
		get { return BaseEquip.type; }
	}

	public int EquipStrengthenType
	{
		get { return 0; }
	}

	/// <summary>
	/// The exp it gained by strengthening: its levels' rows and its exp now (TotalExp less the base).
	/// </summary>
	public int EquipStrengthenExp
	{
		get { return TotalExp - BaseEquip.exp; }
	}

	public int EquipStrengthenBaseExp
	{
		get { return BaseEquip.exp; }
	}

	public float EquipStrengthenPartExpEx
	{
		get { return 1f; }
	}
}
