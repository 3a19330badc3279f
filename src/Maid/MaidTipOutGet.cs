/*
 * Shows the rewards of finished maid travels one at a time and lets the player claim them.
 * OnBeforEnter reads the User_maid passed through UIViewPipeline under "MaidTipOutGet", and
 * updataUI fills the gold, gift and box contents plus a count of the other finished travels, all
 * taken from DataPort.maid. The claim button has two roles, switched by isBack. The first press
 * sends "Maid.GetAward", and its reply opens the box and sets isBack. The next press refreshes the
 * view for the next travel, or closes the view when no finished travel is left.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

namespace Maid
{
	public class MaidTipOutGet : MonoBehaviour
	{
		[SerializeField]
		private Text txt_gold;
		[SerializeField]
		private Text txt_gift;
		[SerializeField]
		private GameObject tipTopObj;
		[SerializeField]
		private Text txt_tipTop;
		[SerializeField]
		private Text txt_tip;
		[SerializeField]
		private TowerUI.BoxViewCell boxCell;
		[SerializeField]
		private Button btnGet;
		[SerializeField]
		private Text btnGetTxt;
		[SerializeField]
		private AudioClip clipOpenBox;
		
		private int num;
		private List<User_maidTravel> listTravel;
		private User_maid vo;
		private User_maidTravel travel;	
		/// <summary>
		/// True from the arrival of a claim reply until the next button press; it decides whether
		/// that press refreshes the view or sends a claim.
		/// </summary>
		private bool isBack;
		// Use this for initialization
		void Start ()
		{
			
		}
		// before view enter
		public void OnBeforEnter(){
			// Restores the first label text at its lower offset, because GetAward may have
			// switched the label to the second text at offset 0.
			btnGetTxt.text = Language.Get ("MaidTip_TraTipOutGetBtnTxt1");
			btnGetTxt.transform.SetLocalPositionY (-13.7f);

			object cacheData = UIViewPipeline.Get("MaidTipOutGet",false);
			// A null cache entry passes the cast and is caught by the null check in updataUI.
			vo = (User_maid)cacheData;
			updataUI ();
		}

		public void updataUI(){
			if (vo == null) {
				return;
			}
			int numT = DataPort.maid.getNumTravel (vo);
			// numO counts the finished travels; when it is below 1 the view closes itself instead
			// of drawing.
			int numO = DataPort.maid.getNumTravelOver (numT);
			if (numO< 1) {
				OnClickClose ();
				return;
			}
			// The tip shows how many finished travels remain besides the one on screen. With numO
			// 3 it shows "2"; with numO 1 the tip is emptied.
			if (numO - 1 < 1) {
				txt_tip.text = string.Empty;
			} else {
				txt_tip.text = Language.Get ("MaidTip_TraTipOutGetTxtTip1",(numO-1).ToString());
			}

			travel = DataPort.maid.getOneSmallTravel ();

			// Both branches activate tipTopObj; only the wording differs, depending on whether the
			// travel has a non-empty name.
			if (travel.name!=null&&!travel.name.Equals(string.Empty)) {
				txt_tipTop.text = Language.Get ("MaidTip_TraTipOutGetTxtTipTop1",travel.name);
				tipTopObj.gameObject.SetActive (true);
			} else {
				txt_tipTop.text = Language.Get ("MaidTip_TraTipOutGetTxtTipTop2");
				tipTopObj.gameObject.SetActive (true);
			}
			// Index 0 of the award strings feeds the gold text, index 1 the gift text and index 3
			// the box contents; index 2 isn't read here.
			string[] awards = DataPort.maid.getAward (travel.award);
			txt_gold.text = Func.NumbStr2String (awards [0]);
			txt_gift.text = Func.NumbStr2String (awards [1]);


			string awardsStr = awards [3];
			// Box contents are handed to the cell with '|' replaced by ',', so "a|b" becomes
			// "a,b".
			awardsStr = awardsStr.Replace ('|', ',');

			boxCell.setData (awardsStr);
		}
		/// <summary>
		/// Runs the same count check as updataUI but only sets the button and tip; with nothing
		/// finished it disables the button rather than closing the view.
		/// </summary>
		private void updataBtn(){
			int numT = DataPort.maid.getNumTravel (vo);
			int numO = DataPort.maid.getNumTravelOver (numT);

			btnGetTxt.text = Language.Get ("MaidTip_TraTipOutGetBtnTxt1");
			btnGetTxt.transform.SetLocalPositionY (-13.7f);

			if (numO< 1) {
				btnGet.interactable = false;
				txt_tip.text = string.Empty;
				return;
			} 

			if (numO - 1 < 1) {
				btnGet.interactable = true;
				txt_tip.text = string.Empty;
			} else {
				btnGet.interactable = true;
				txt_tip.text = Language.Get ("MaidTip_TraTipOutGetTxtTip1",(numO-1).ToString());
			}
		}
		
		public void onClickOpenAll(){
			if (isBack) {
				updataBtn ();
				updataUI ();
				isBack = false;
			}else{
				// The button stays disabled while the request is out, so repeated presses send one
				// request; GetAward enables it again.
				btnGet.interactable = false;
				SocketController.api("Maid.GetAward",new JsonData(),GetAward,true);
			}
		}

		/// <summary>
		/// The reply body isn't read. After the sound and box animation, the remaining travels are
		/// counted again. With none left, the label becomes the close text at -13.7, so the next
		/// press closes the view through updataUI. Otherwise the label becomes the second text at
		/// 0.
		/// </summary>
		private void GetAward(JsonData obj){
			Common.SoundManager.instance.PlayKeySound2D(clipOpenBox);
			boxCell.OnClickOpenAll ();
			btnGet.interactable = true;
			isBack = true;
			int numT = DataPort.maid.getNumTravel (vo);
			int numO = DataPort.maid.getNumTravelOver (numT);
			if (numO < 1) {
				btnGetTxt.text = Language.Get ("btn_close");
				btnGetTxt.transform.SetLocalPositionY (-13.7f);
			} else {
				btnGetTxt.text = Language.Get ("MaidTip_TraTipOutGetBtnTxt2");
				btnGetTxt.transform.SetLocalPositionY (0);
			}

		}
		/// <summary>
		/// Triggered when user clicks close view button
		/// </summary>
		public void OnClickClose()
		{	
			UIViewSwitcher.LoadToState(null, "MaidTipOutGet");
		}
	}
}
