/*
 * Fills each bag cell with a User_gem and forwards cell clicks to onClickCell, which the owning
 * controller sets.
 */
using System;

public class HeroPetGodWearGem : GridDataListController<User_gem>
{
	public Action<CommonCell> onClickCell;

	protected override void OnUpdateCell(UnityEngine.RectTransform cell, int i)
	{
		GodStoneBagCell component = cell.GetComponent<GodStoneBagCell>();
		component.setData(new CommonCellData(dataList[i]));
		component.CommomCell.onPointerClick = OnCellPointerClick;
	}

	private void OnCellPointerClick(CommonCell obj)
	{
		if (onClickCell != null)
		{
			onClickCell.Invoke(obj);
		}
	}

	/// <summary>
	/// Drops the handler so the owner is no longer referenced.
	/// </summary>
	private void OnDestroy()
	{
		onClickCell = null;
	}
}
