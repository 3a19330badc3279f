/*
 * One required rise stone. It parses an item string of the form "head_id:count", shows its icon
 * with the built-in count hidden, and for "i" items writes owned/needed, looking up the owned item
 * among items of type 5. A click opens the item's detail tip and stores the entry in
 * Raids.awardNeed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class EquipRiseStoneCellVo
{
	public string item;

	public EquipRiseStoneCellVo() { }
}

public class EquipRiseStoneCell : UIViewController<EquipRiseStoneCellVo>
{
	private CommonCell commonCell;
	public CommonCell CommomCell
	{
		get { return commonCell; }
	}

	[SerializeField]
	private Transform transCommonCell;

	[SerializeField]
	private Text txtNum;

	public override void UpdateUI()
	{
		base.UpdateUI();
		CommonCellData ccd = new CommonCellData(Data.item);
		ccd.hideNum = true;
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(transCommonCell, ccd);
			commonCell.onPointerClick = onPointerClick;
		}
		else
		{
			commonCell.Data = ccd;
		}
		// Example: "i_12:3" gives strs ["i_12","3"] and ss ["i","12"], so head "i", id2 "12",
		// numStr "3". A string without both separators fails at the indexing.
		string[] strs = Data.item.ToArray(':', true);
		string[] ss = strs[0].ToArray('_', true);
		string head = ss[0];
		string id2 = ss[1];
		string numStr = strs[1];
		// Other heads leave txtNum with its previous text.
		if (head == "i")
		{
			int id = Convert.ToInt32(id2);
			var ui = DataPort.item.GetAllUserByType(new[] { 5 }).Find((User_item d) =>
			{
				return d.iid == id;
			});
			txtNum.text = FormatTextData(ui, int.Parse(numStr));
		}
	}

	private void onPointerClick(CommonCell obj)
	{
		WeakTip.onClickBtnNext(gameObject, "TipEquipMaterial");
		DataPort.tip.ViewData(obj.Data.originData);
		Raids.awardNeed = Data.item;
	}
	
	///<summary>
	///is on Number form
	///</summary>
	string FormatTextData(User_item ui, int needNum)
	{
		string returnValue = string.Empty;
		if (ui != null)
		{
			string tempValue = ui.num.ToString();
			// The shortfall check comes first. Owning 2 of 3 shows red "2/3", owning 150 of 3
			// shows "99+/3", and owning 150 of 200 shows red "150/200".
			if (ui.num < needNum)
			{
				tempValue = "<color=#ff0000ff>" + tempValue + "</color>";
			}
			else if (ui.num > 99)
			{
				tempValue = "99+";
			}
			returnValue = tempValue + "/" + needNum;
		}
		else
		{
			// An item that is not owned at all shows a red zero.
			returnValue = "<color=#ff0000ff>0</color>" + "/" + needNum;
		}
		return returnValue;
	}

	private void OnDestroy()
	{
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}
}
