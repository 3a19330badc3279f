/*
 * Wraps one CommonCell for the gem bag grid; the cell is created under cellTrans on the first data
 * and reused after that. SetData also shows or hides the red marker from the VO, while setData
 * changes only the cell data.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class EquipStoneBagCellVo
{
	public bool IsRedNode;

	public CommonCellData cellData;

}

public class EquipStoneBagCell : MonoBehaviour
{
	public CommonCell commonCell;

    [SerializeField]
	Transform cellTrans;

	[SerializeField]
	public GameObject red;

	EquipStoneBagCellVo data;

	public void SetData(EquipStoneBagCellVo vo)
	{
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(cellTrans, vo.cellData);
		}
		else
		{
			commonCell.Data = vo.cellData;
		}

		red.SetActive(vo.IsRedNode);
	}
	public void setData(CommonCellData _data)
	{
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(cellTrans, _data);
		}
		else
		{
			commonCell.Data = _data;
		}
	}

	void OnDestroy()
	{
		if (commonCell != null)
			commonCell.Clear();
		commonCell = null;
		data = null;
	}

	public CommonCell CommomCell
	{
		get
		{
			return commonCell;
		}

	}
}
