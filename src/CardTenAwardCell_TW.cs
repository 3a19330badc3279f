/*
 * Renders one drawn reward as a common cell plus its name coloured by quality.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CardTenAwardCell_TW : MonoBehaviour
{
	[SerializeField] Transform cont;
	[SerializeField] Text txtName;

	CommonCell cell;
	CardPlayVO_TW vo;
	void Start ()
	{
		isAwake = false;
		updataUI ();
	}

	/// <summary>
	/// Stays true until Start runs, so a setData call before Start only stores the value and Start
	/// does the first render.
	/// </summary>
	bool isAwake = true;

	public void setData (CardPlayVO_TW _vo)
	{
		vo = _vo;
		if (isAwake)
			return;
		updataUI ();
	}

	void updataUI ()
	{
		if (vo == null)
			return;
		if (cell == null) {
			cell = CommonCell.Create (cont);
			cell.onPointerDown = delegate(CommonCell p) {};
		}
		cell.setStar (false);
		if (vo.isPet) {
			vo.cellData.hideNum = true;
			vo.cellData.isHideStar = true;
		}
		cell.Data = vo.cellData;
		txtName.text = "<color=#" + BaseIDSet.COLOR[cell.Data.quality] +">" + cell.Data.name + "</color>";
	}

	void OnDestroy ()
	{
		if (cell)
			cell.Clear ();
	}
}
