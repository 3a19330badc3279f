/*
 * Shows the in-bag award dialog. Show stores the callback on a TipInBagVO and passes that VO to
 * UIViewSwitcher. OnBeforeEnter reads the VO back from UIViewPipeline to fill the view, and
 * OnClose closes the view and then runs the callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Dialog listing awards put into the bag; closing it calls the shower's callback.
/// </summary>
public class TipInBag : MonoBehaviour
{
	[SerializeField]
	CellItemList cellAwardList;
	[SerializeField]
	Text txtTitle;

	TipInBagVO vo;

	public static void Show(string award)
	{
		Show(new TipInBagVO(award), null);
	}

	public static void Show(TipInBagVO vo, Action closeCB = null)
	{
		vo.closeCB = closeCB;
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, UIViewName.TIP_INBAG, ViewState.Show, vo);
	}

	public void OnBeforeEnter()
	{
		vo = UIViewPipeline.Get(UIViewName.TIP_INBAG) as TipInBagVO;
		if (vo == null)
		{
			return;
		}
		if (txtTitle != null && vo.title != null)
		{
			txtTitle.text = vo.title;
		}
		cellAwardList.setData(vo.AllAwards(), ',', true, true, true);
	}

	public void OnClose()
	{
		MainController.CloseUI(UIViewName.TIP_INBAG);
		if (vo != null && vo.closeCB != null)
		{
			Action cb = vo.closeCB;
			// Cleared before the call, so a second OnClose, or one the callback itself causes,
			// does not run it again.
			vo.closeCB = null;
			cb();
		}
	}
}
