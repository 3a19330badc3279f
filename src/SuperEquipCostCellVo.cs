/*
 * Data for SuperEquipCostCell: the cost string that CommonCellData parses.
 */
using UnityEngine;

public class SuperEquipCostCellVo {

	public string cost;

}
