/*
 * Displays one recharge package as a table row. Setting BaseCharge fills the title, info, total
 * and multiplier texts and the icon in one pass. The buy button calls getSpar, which checks
 * GameConfig.canCharge and then invokes func, the callback Charge attaches when the cell is
 * created.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChargeCell : MonoBehaviour
{
	[SerializeField] GameObject icon;
	[SerializeField] Text title;
	[SerializeField] Text info;
	[SerializeField] Text price;
	[SerializeField] Text multiple;

	Base_charge baseCharge;
	CommonCell commonCell;

	public Action<Base_charge> func;

	public Base_charge BaseCharge
	{
		get
		{
			return baseCharge;
		}
		set
		{
			baseCharge = value;
			setPro();
		}
	}

	private void setPro()
	{
		string t = Language.Get(40008, new string[]{baseCharge.price.ToString("N2")});
		if (baseCharge.symbol == null || baseCharge.symbol == string.Empty)
		{
			title.text = t;
		}
		else
		{
			// Keeps the localized text up to the first occurrence of the formatted price, then
			// appends symbol and price. For example, "A 4.99 B" with symbol "S" becomes "A S4.99",
			// and the text after the price is dropped.
			title.text = t.Substring(0, t.IndexOf(baseCharge.price.ToString("N2"))) + baseCharge.symbol + baseCharge.price.ToString("N2");
		}
		info.text = Language.Get(40009, new string[]{baseCharge.spar.ToString("N0"), baseCharge.prize.ToString("N0")});
		multiple.transform.parent.gameObject.SetActive(true);
		// With no bonus, the info text keeps only its part before the first line break, and the
		// multiplier badge is hidden.
		if (baseCharge.prize <= 0)
		{
			info.text = info.text.Substring(0, info.text.IndexOf("\n"));
			multiple.transform.parent.gameObject.SetActive(false);
		}
		price.text = "" + (baseCharge.spar + baseCharge.prize);
		// Multiplier is the total over the base, rounded to one decimal; e.g. spar 100 and prize
		// 50 give 1.5.
		multiple.text = Math.Round((double)(baseCharge.prize + baseCharge.spar) / (double)baseCharge.spar, 1) + Language.Get(40010);
		string cid = baseCharge.picid + ":0";
		CommonCellData ix = new CommonCellData(cid);
		// The icon cell is created once and reused on later data changes; it is cleared in
		// OnDestroy.
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(icon.transform);
		}
		commonCell.Data = ix;
	}

	public void getSpar()
	{
		if (!GameConfig.canCharge)
		{
			DataPort.tip.ViewSys(Language.Get(40007), false);
			return;
		}

		if (func != null)
		{
			func(baseCharge);
		}
	}

	void OnDestroy()
	{
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}
}
