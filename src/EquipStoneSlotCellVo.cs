	/// <summary>
	/// 表示某个装备的某个宝石栏位的 Vo 。
	/// </summary>
	public class EquipStoneSlotCellVo
	{
		/// <summary>
		/// 装备 Vo 。
		/// </summary>
		public User_equip equip;
		/// <summary>
		/// 宝石栏位的下标。
		/// </summary>
		public int position;

	    /// <summary>
	    /// Not read by the slot cell.
	    /// </summary>
	    public bool setLockIcon;
	}
