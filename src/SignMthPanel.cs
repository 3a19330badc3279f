/*
 * Panel that builds a monthly sign view in Awake: it instantiates RES under panelView and calls
 * setData on it. onClickClose closes the panel through MainController.CloseUIToView.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignMthPanel : MonoBehaviour {

		private GameObject currPanel;
		[SerializeField]
		private GameObject RES;
		[SerializeField]
		private Transform panelView;
		
		private void Awake(){
				switchPanelSignMth(RES);
		}

		private void switchPanelSignMth(GameObject res)
		{
				currPanel = GameObject.Instantiate(res);
				currPanel.transform.SetParent(panelView, false);
				currPanel.GetComponent<ActivityPanelSignMth>().setData();
		}

		public void onClickClose()
		{
				MainController.CloseUIToView ("SignMthPanel");
		}
}
