/*
 * Forwards the hero stand-end call to whichever of the three panels are assigned, calling heroWin
 * on each non-null one.
 */
using UnityEngine;

public class CardHerpPanelAnimEvent : MonoBehaviour {
		[SerializeField]
		private CardHeroPanel panel;
		[SerializeField]private CardHeroLimit_TW panel2;
		[SerializeField]private CardHeroNormal_TW panel3;
	// Use this for initialization
	void Start () {
	
	}
	
	public void OnHeroGoStandEnd()
	{
			if (panel != null)
			{
					panel.heroWin ();
			}
			if(panel2!=null)
			{
					panel2.heroWin();
			}
			if(panel3!=null)
			{
					panel3.heroWin();
			}
	}
		private void OnDestroy()
		{
				panel = null;
				panel2 = null;
				panel3 = null;
		}
}
