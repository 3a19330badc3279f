/*
 * Shows one cost item as a CommonCell, plus an owned/needed label built from the bag count.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperEquipCostCell : UIDataController<SuperEquipCostCellVo> {
	[SerializeField]
	private RectTransform rect_cell;
	[SerializeField]
	private Text txt_num;
	private CommonCell cell;
	public override void UpdateUI ()
	{
		base.UpdateUI ();
		if(cell == null)
		{
			cell = CommonCell.Create(rect_cell);
		}

		// The needed amount comes from the parsed cost. The cell's own number is hidden and shown
		// in txt_num instead.
		CommonCellData cd = new CommonCellData(Data.cost);

		cd.hideNum = true;

		cell.Data = cd;

		int tempNum = cell.Data.num;

		User_item item = DataPort.item.GetUserBag (cell.Data.baseId);

		if(item != null)
		{
			// Counts above 99 show "99+". A shortfall or a missing item is shown in red; for
			// example, 3 owned of 5 gives a red "3/5".
			if(item.num > 99)
			{
				txt_num.text = "99+/" + tempNum;
			}
			else
			{
				if(item.num < tempNum)
				{
					txt_num.text = "<color=#ff0000ff>"+item.num + "</color>/" + tempNum;
				}
				else
				{
					txt_num.text = item.num + "/" + tempNum;
				}
			}
		}
		else
		{
			txt_num.text = "<color=#ff0000ff>0</color>/" + tempNum;
		}
	}
}
