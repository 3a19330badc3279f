/*
 * Decides whether the equip master bonus applies, which requires at least 6 equips and role level
 * 7 or higher. The bonus is built from the lowest strengthen level and lowest refine rank among
 * the equips, each rounded down to a step read from game config. The result is the sum of the
 * strengthen and refine property parts.
 */
using System.Collections.Generic;

/// <summary>
/// 装备大师
/// </summary>
public class Port_EquipMaster: IPort
{
	/// <summary>
	/// 需要装备件数
	/// </summary>
	public const int NEED_EQUIP_NUM = 6;
	/// <summary>
	/// 开始等级
	/// </summary>
	public const int OPEN_LV = 7;

	private List<Base_equip_master> _listBaseEquipMaster;

	public bool IsOpen(System.Collections.Generic.List<User_equip> list, int roleLv) {
		if(!IsEquipsEnough(list) || !IsLvOpen(roleLv)) {
			return false;
		}
		// Returns true only when both the equip count and the role level are met; the roleLv
		// overloads below compute only when this is true.
		return true;
	}

	public bool IsEquipsEnough(System.Collections.Generic.List<User_equip> list) {
		return list.Count >= NEED_EQUIP_NUM;
	}

	public bool IsLvOpen(int roleLv) {
		return roleLv >= OPEN_LV;
	}

	/// <summary>
	/// Returns -1 when the master is not open or no equip is found.
	/// </summary>
	public int GetLowStrengthenEquipLv(System.Collections.Generic.List<User_equip> list, int roleLv) {
		if(!IsOpen(list, roleLv)) {
			return -1;
		}
		return GetLowStrengthenEquipLv(list);
	}

	public int GetLowStrengthenEquipLv(System.Collections.Generic.List<User_equip> list) {
		User_equip equip = DataPort.equip.GetLowLevelEquip(list, 0);
		if(equip != null) {
			return equip.lv;
		}
		return -1;
	}

	public int GetLowRefineEquipRank(System.Collections.Generic.List<User_equip> list, int roleLv) {
		if(!IsOpen(list, roleLv)) {
			return -1;
		}
		return GetLowRefineEquipRank(list);
	}

	public int GetLowRefineEquipRank(System.Collections.Generic.List<User_equip> list) {
		User_equip equip = DataPort.equip.GetLowLevelEquip(list, 1);
		if(equip != null) {
			return equip.rank;
		}
		return -1;
	}

	public Property GetCurrentProperty(List<User_equip> list) {
		Property proTotal = new Property();
		return proTotal;
	}

	/// <summary>
	/// 基础装备大师数据
	/// </summary>
	/// <value>The list base equip master.</value>
	public List<Base_equip_master> ListBaseEquipMaster{
		get{
			if(_listBaseEquipMaster == null){
				_listBaseEquipMaster = Singleton.Instance.DBH.SelectDB<Base_equip_master>("base_equip_master",string.Empty,string.Empty);
			}
			return _listBaseEquipMaster;
		}
	}

	/// <summary>
	/// 获取装备大师的属性加成
	/// </summary>
	/// <param name="listEquips">List equips.</param>
	/// <param name="lv">Lv.</param>
	public Property GetProperty(List<User_equip> listEquips, int lv = -1) {
		Property tPro = new Property();
		Property qPro = new Property();
		Property jPro = new Property();
		// 1.等级判断
		int _lv = lv == -1 ? DataPort.user.GetUser().lv : lv;
		// 2.装备件数判断
		if(IsEquipsEnough(listEquips) && IsLvOpen(_lv)) { 
			// 3.强化等级
			int strengthenEquipLv = GetLowStrengthenEquipLv(listEquips) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1) * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1);
			// 4.精炼等级
			int refineEquipLv = GetLowRefineEquipRank(listEquips) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3) * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3);
			// 5.套装
			int position = listEquips[0].position;
			int career = listEquips[0].BaseEquip.career;
			// 6.获取属性
			if(strengthenEquipLv > 0) {
				jPro = Formula.Formula_equipMasterStrengthenProperty(strengthenEquipLv);
			}
			if(refineEquipLv > 0) {
				qPro = Formula.Formula_equipMasterRefineProperty(refineEquipLv);
			}
		}
		// When the master is not open both parts stay empty, so an empty Property is returned.
		tPro += jPro + qPro;
		return tPro;
	}

	public void Destroy() {
		// Dropping the cached table makes the next ListBaseEquipMaster access reload it.
		_listBaseEquipMaster = null;
	}
}
