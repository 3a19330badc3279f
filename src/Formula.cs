using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level formulas for skills, buffs, equipment and the equipment master. The ratios come from
/// base_game_data (Port_GameConfig); a missing ratio reads 0, which leaves the base value as it is.
/// </summary>
public static class Formula
{
	// master_type sent by the server: 0 strengthen, 1 refine
	public const int EQUIP_MASTER_STRENGTHEN = 0;
	public const int EQUIP_MASTER_REFINE = 1;

	/// <summary>
	/// Equipment base property at level lv: each level past the first adds ratioEquip[0] of the base.
	/// </summary>
	public static Property Formula_equipProperty(Property p, int lv)
	{
		float r = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_EQUIP, 0);
		return p * (1 + r * (lv - 1));
	}

	/// <summary>
	/// Skill property at level lv; ratioSkillLvProperty holds one growth ratio per role type.
	/// </summary>
	public static Property Formula_PRO(Property bProperty, int lv, int roleType)
	{
		float r = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_LV_PROPERTY, roleType);
		return bProperty * (1 + r * (lv - 1));
	}

	/// <summary>
	/// Skill attack: the base plus atkUp for each level past the first.
	/// </summary>
	public static float Formula_ATK(float atk, float atkUp, int lv)
	{
		return atk + atkUp * (lv - 1);
	}

	/// <summary>
	/// Extra skill attack; ratioAtk2 holds one growth ratio per role type.
	/// </summary>
	public static float Formula_ATK2(float atk2, int lv, int roleType)
	{
		float r = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_ATK2, roleType);
		return atk2 * (1 + r * (lv - 1));
	}

	/// <summary>
	/// Skill cooldown: each level past the first takes ratioSkillCD[0] of the base off, never below
	/// ratioSkillCD[1] of the base.
	/// </summary>
	public static int Formula_CD(float cd, int lv)
	{
		float r = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_CD, 0);
		float min = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_CD, 1);
		return Mathf.RoundToInt(Mathf.Max(cd * (1 - r * (lv - 1)), cd * min));
	}

	/// <summary>
	/// Buff trigger probability: ratioUserSkillBuffStart[0] of the base ratio at level 1, growing
	/// by ratioUserSkillBuffStart[1] of it each level, at most 1.
	/// </summary>
	public static float Formula_Skill_buff(float ratio, int lv)
	{
		float start = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_USER_SKILL_BUFF_START, 0);
		float up = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_USER_SKILL_BUFF_START, 1);
		if (start == 0)
		{
			start = 1;
		}
		return Mathf.Min(ratio * (start + up * (lv - 1)), 1f);
	}

	/// <summary>
	/// Strengthen master property for the lowest strengthen level lv of the worn set.
	/// </summary>
	public static Property Formula_equipMasterStrengthenProperty(int lv)
	{
		return EquipMasterProperty(EQUIP_MASTER_STRENGTHEN, lv);
	}

	/// <summary>
	/// Refine master property for the lowest refine rank lv of the worn set.
	/// </summary>
	public static Property Formula_equipMasterRefineProperty(int lv)
	{
		return EquipMasterProperty(EQUIP_MASTER_REFINE, lv);
	}

	// base_equip_master row of the type whose level span holds lv; none: empty property
	private static Property EquipMasterProperty(int type, int lv)
	{
		Property prop = new Property();
		List<Base_equip_master> list = DataPort.equipMaster.ListBaseEquipMaster;
		Base_equip_master row = list.Find(m => m.type == type && m.minLevel <= lv && lv <= m.maxLevel);
		if (row != null)
		{
			prop.InitValueFromJson(row.property);
		}
		return prop;
	}
}
