/*
 * A selectable material slot in a grid. It lazily creates an icon cell, sends icon clicks to
 * onAddNum and the clear button to onClearNum, and shows a count badge and clear button only while
 * its selected count is non-zero. The owner assigns both callbacks, and SetSelectNumber is driven
 * from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EquipMaterialCell : UIDataController<EquipMaterialCellVo>
{
	public Action<EquipMaterialCell> onAddNum;
	public Action<EquipMaterialCell> onClearNum;

	[SerializeField]
	private Text txtNum;

	[SerializeField]
	private GameObject btnClear;

	private CommonCell cCell;

	public override void UpdateUI()
	{
		base.UpdateUI();
		if (cCell == null)
		{
			cCell = CommonCell.Create(transform);
			// As the first sibling, the icon draws behind the count badge and clear button.
			cCell.transform.SetAsFirstSibling();
			cCell.onPointerClick = OnCommonCellClick;

			cCell.Data = Data.commonCellData;
		}
		else
		{
			cCell.Data = Data.commonCellData;
		}
	}

	public object GetData()
	{
		if (cCell == null)
		{
			return null;
		}
		if (cCell.Data == null)
		{
			return null;
		}
		if (cCell.Data.originData == null)
		{
			return null;
		}
		return cCell.Data.originData;
	}

	public void SetSelectNumber(int num)
	{
		bool isHaveNum = false;
		// With zero, the old text is kept but its parent badge is hidden.
		if (num == 0)
		{
			isHaveNum = false;
		}
		else
		{
			isHaveNum = true;
			// "N0" adds group separators, e.g. 1234 becomes "1,234" under an English culture.
			txtNum.text = num.ToString("N0");
		}
		var curActive = txtNum.transform.parent.gameObject;
		if (isHaveNum != curActive.activeSelf)
		{
			txtNum.transform.parent.gameObject.SetActive(isHaveNum);
		}
		if (isHaveNum != btnClear.activeSelf)
		{
			btnClear.SetActive(isHaveNum);
		}
	}

	private void OnCommonCellClick(CommonCell c)
	{
		// The tutorial step and the hint advance only when an add handler is assigned.
		if (onAddNum != null)
		{
			Teach.StepNext(-1, -1);
			WeakTip.onClickBtnNext(gameObject, "equipMaterial");
			onAddNum(this);
		}
	}

	public void OnClearNumButtonClick()
	{
		if (onClearNum != null)
		{
			onClearNum(this);
		}
	}

	private void OnDestroy()
	{
		if (cCell != null)
		{
			cCell.Clear();
		}
		if (Data != null)
		{
			Data.Destroy();
		}
		onAddNum = null;
		onClearNum = null;
	}
}

/// <summary>
/// id is the key the selector uses to track selected counts, so it must be unique per cell.
/// </summary>
public class EquipMaterialCellVo
{
	public string id;
	public CommonCellData commonCellData;

	/// 是否被选择 数量
	public int selectNum;

	public EquipMaterialCellVo() { }

	public void Destroy()
	{
		commonCellData = null;
	}

}
