/*
 * Holds one row's equipment and the target level that all rows share.
 */
using UnityEngine;

	public class EquipStrengthenCellVo
	{
		public User_equip uEquip;

		public int minLv;

		public void Clear()
		{
			uEquip = null;
		}
	}
