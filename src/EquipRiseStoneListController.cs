/*
 * Scrolling list of rise stone cells. Each updated row binds the dataList entry at its index to
 * its EquipRiseStoneCell, and Reload calls SetTableView before the base reload.
 */
using UnityEngine;
using LitJson;

public class EquipRiseStoneListController : DataListController<EquipRiseStoneCellVo>
{
	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{

	}

	private void Update()
	{

	}

	protected override void OnNewCell(RectTransform cell, int i)
	{
		base.OnNewCell(cell, i);
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		cell.GetComponent<EquipRiseStoneCell>().Data = dataList[i];
	}

	public override void Reload()
	{
		SetTableView();
		base.Reload();
	}

}
