/*
 * Shows one ten-draw result as a CommonCell under trans_cell, using sameAward when it is not "0"
 * and the award otherwise. A click on the cell passes the whole data object to OnPointerClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDrawTenCellVo
{
	public bool isGet = false;
	public string awards;
	public string sameAward;
}

public class CardDrawTenCell : UIDataController<CardDrawTenCellVo> {
	[SerializeField] private Transform trans_cell;
	[SerializeField] private GameObject obj_translate;
    public CommonCell cell;
	public System.Action<CardDrawTenCellVo> OnPointerClick;

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		// The CommonCell is created once and reused on later updates.
		if (cell == null) {
			cell = CommonCell.Create (trans_cell);
        }

		CommonCellData cell_data = new CommonCellData(data.sameAward == "0" ? data.awards : data.sameAward, 0);
		cell.Data = cell_data;
		cell.onPointerClick = OnClickCellButton;

        // A non-"0" sameAward shows the obj_translate marker and sets a different color value on
        // the cell; OnDestroy sets the other value back before clearing.
        if(data.sameAward != "0")
        {
            obj_translate.SetActive(true);
            Func.SetColor(cell.gameObject, 0x3A3333FFu);
        }
        else
        {
            obj_translate.SetActive(false);
            Func.SetColor(cell.gameObject, 0xFFFFFFFFu);
        }
	}

    private void OnClickCellButton(CommonCell cell)
    {
        if (OnPointerClick != null)
            OnPointerClick.Invoke(Data);
    }

	void OnDestroy()
	{
		if (cell != null) {
			Func.SetColor (cell.gameObject, 0xFFFFFFFFu);
			cell.Clear ();
			cell = null;
		}
	}
}
