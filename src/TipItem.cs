using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item tip (TipPort.ViewData for items, gems and egg items): the item's cell, name, count and
/// description.
/// </summary>
public class TipItem : MonoBehaviour
{
	[SerializeField]
	Transform cellCont;
	[SerializeField]
	Text txtName;
	[SerializeField]
	Text txtNum;
	[SerializeField]
	Text txtInfo;

	public static TipItem instance;

	CommonCell cell;

	void Awake()
	{
		instance = this;
	}

	public void OnBeforeEnter()
	{
		object data = UIViewPipeline.Get(UIViewName.TIP_ITEM);
		if (data == null)
		{
			return;
		}
		CommonCellData cData = new CommonCellData(data);
		if (cell == null)
		{
			cell = CommonCell.Create(cellCont);
		}
		cell.Data = cData;
		txtName.text = cData.name;
		txtInfo.text = cData.info;
		// Only an owned item has a count.
		txtNum.gameObject.SetActive(data is User_item);
		txtNum.text = cData.num.ToString();
	}

	public void OnClickClose()
	{
		WeakTip.onClickBtnNext(gameObject, "CloseTipItem");
		MainController.CloseUI(UIViewName.TIP_ITEM, true);
	}

	void OnDestroy()
	{
		if (cell != null)
		{
			cell.Clear();
		}
		if (instance == this)
		{
			instance = null;
		}
	}
}
