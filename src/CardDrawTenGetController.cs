/*
 * Shows the ten-draw result panel. UpdateUI fills one CardDrawTenCell per entry, reusing cells
 * from earlier calls by index, then sorts the cells by quality, highest first, and places them
 * into the trans_cell slots in that order. It also sums the spar amounts found in the award
 * strings and shows the total only when it is above zero. A cell click opens a detail tip, and the
 * close and again buttons hand control back to the owner through OnUIClose and OnClickTenAgain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CardDrawTenGetController : UIDataController<List<CardDrawTenCellVo>> {
	/// <summary>
	/// Cells are kept between UpdateUI calls and destroyed in OnDestroy.
	/// </summary>
	private List<CardDrawTenCell> listCells;
	[SerializeField] private Transform[] trans_cell;
	[SerializeField] private Text txt_spar;
	[SerializeField] private GameObject objSpar;

	public System.Action OnUIClose;
	[SerializeField] private GameObject preCell;
	public System.Action OnClickTenAgain;

	void Start () {
		
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();

		int sparNum = 0;
		if (listCells == null)
			listCells = new List<CardDrawTenCell> ();
		
		for (int i = 0; i < Data.Count; i++) {
			CardDrawTenCell content = null;
			// Existing cells are reused by index; only entries beyond the current count get a new
			// instance from preCell.
			if (i < listCells.Count) {
				content = listCells [i];
			} else {
				GameObject cell = Instantiate (preCell);
				content = cell.GetComponent<CardDrawTenCell> ();
				listCells.Add (content);
			}

			content.Data = data [i];
			content.OnPointerClick = OnPointerClickCell;

			string award = data [i].awards;

			// Any award containing "spar" adds the number after its first ':' to the total, so
			// "spar:50" adds 50; only the awards field is read, not sameAward.
			if (award.IndexOf ("spar") != -1)
				sparNum += int.Parse (award.Split (':') [1]);
		}

        // The comparison reads each cell's CommonCell data, with y compared against x so that
        // higher quality sorts first.
        listCells.Sort((CardDrawTenCell x, CardDrawTenCell y) =>{
            return y.cell.Data.quality.CompareTo(x.cell.Data.quality);
        });

        for (int i=0; i< listCells.Count; i++) {
			// trans_cell must have at least as many slots as there are cells.
			listCells[i].rectTransform ().SetParent (trans_cell[i], false);;
		}
		txt_spar.text = sparNum.ToString ("N0");

		objSpar.SetActive (sparNum > 0 ? true : false);
	}

    void OnPointerClickCell(CardDrawTenCellVo vo)
    {
        IDictionary param = new Dictionary<string, object>();
        // Uses the same display choice as the cell: sameAward when it is not "0", otherwise the
        // award.
        string award = vo.sameAward == "0" ? vo.awards : vo.sameAward;
        param["data"] = award;

        CommonCellData content = new CommonCellData(award, 0);

        // Awards prefixed "ds" or "r" before '_' open the TipDrawInfo view with the award as
        // "data"; all others get a generic data tip.
        if (award.IndexOf("_") != -1)
        {
            string[] tmp = award.ToArray('_');
            switch (tmp[0])
            {
                case "ds":
                case "r":
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipDrawInfo", ViewState.Show, param, true, false, false, (o) => { });
                    break;
                default:
                    DataPort.tip.ViewData(content.originData);
                    break;
            }
        }
        else
        {
            DataPort.tip.ViewData(content.originData);
        }
    }

	//点击关闭按钮
	public void OnClickBtnClose()
	{
		if (OnUIClose != null)
			OnUIClose.Invoke ();
		// The callback runs first, then the panel hides itself.
		gameObject.SetActive (false);
	}

	//点击再十连一次
	public void OnClickBtnAgain()
	{
		if (OnClickTenAgain != null)
			OnClickTenAgain.Invoke ();
	}

	void OnDestroy()
	{
		OnUIClose = null;
		OnClickTenAgain = null;

		if (listCells != null) {
			// Cells were instantiated here, so they are destroyed here.
			foreach (CardDrawTenCell o in listCells)
				Destroy (o.gameObject);
		}
	}
}
