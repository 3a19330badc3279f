/*
 * Drives the gem bag grid. SetData either shows the empty state or stores the list and reloads the
 * grid. Each updated row gets gem i, lets OnCellUpdate adjust it, then routes its clicks to
 * onClickCell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝石背包
/// </summary>
public class EquipStoneBagController : GridDataListController<User_gem>
{

	public Action<EquipStoneBagCell> OnCellUpdate;

	public Action<CommonCell> onClickCell;

	[SerializeField]
	private Text TxtNonStone;

	[SerializeField]
	private Button btnNonStone;

	[SerializeField]
	private Button btnOneKeyCom;

	public Action OnClickGotoStone;

	protected override void OnNewCell(RectTransform cell, int i)
	{
		base.OnNewCell(cell, i);
	}
	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		EquipStoneBagCell cellScript = cell.GetComponent<EquipStoneBagCell>();
		cellScript.setData(new CommonCellData(dataList[i]));
		if (OnCellUpdate != null)
		{
			OnCellUpdate(cellScript);
		}
		// The click handler is set after setData, which creates the CommonCell on first use, so
		// CommomCell is not null here.
		cellScript.CommomCell.onPointerClick = OnCellPointerClick;
	}

	private void OnCellPointerClick(CommonCell obj)
	{
		if (onClickCell != null)
		{
			onClickCell(obj);
		}
	}

	public void SetData(List<User_gem> list)
	{
		// For an empty list, dataList is left unchanged and Reload is not called; the grid is only
		// hidden.
		if (list.Count == 0)
		{
			
			tbView.gameObject.SetActive(false);
			TxtNonStone.gameObject.SetActive(true);
			btnNonStone.gameObject.SetActive(true);
			btnOneKeyCom.gameObject.SetActive(false);
		}
		else
		{
			TxtNonStone.gameObject.SetActive(false);
			btnNonStone.gameObject.SetActive(false);
			tbView.gameObject.SetActive(true);
			btnOneKeyCom.gameObject.SetActive(true);
			dataList = list;
			Reload();
		}
		
	}

	public void OnClickOpenStoneUI()
	{
		if (OnClickGotoStone != null)
			OnClickGotoStone();
	}

	void OnDestroy()
	{
		OnCellUpdate = null;
		onClickCell = null;
		OnClickGotoStone = null;
	}
}
