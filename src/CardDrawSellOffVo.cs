/*
 * Input for the sell-off panel: the item to show and a colon-separated string whose second field
 * is the amount displayed.
 */
using System;

public class CardDrawSellOffVo
{
	public string award;

	public string convert2Award;

	public Action OnAnimationComplete;

	public void OnDestroy()
	{
		OnAnimationComplete = null;
	}
}
