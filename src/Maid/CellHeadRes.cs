/*
 * Draws one maid head in the list and handles its click. setData looks up the player's copy of the
 * given base maid. updataUI greys the icon and keeps the lock when there is no copy, and marks the
 * cell selected when it matches PanelMaid's current maid. For an owned maid it shows the level,
 * hides the lock from level 1, and shows the red mark below level 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Maid	{
	public class CellHeadRes : MonoBehaviour {

		[SerializeField]
		private Image img;
		[SerializeField]
		private Image imgLock;
		[SerializeField]
		private Text  txt_lv;
		[SerializeField]
		private Image select;

		[SerializeField]
		private Image 	imgRed;

		private User_maid voUser;
		private Base_maid voBase;
		private Action	updataFunc;

		void Awake () {

		}
		void Start () {
		}

		public void setData(Base_maid _vo, Action _updataFunc){
			updataFunc = _updataFunc;
			voBase = _vo;

			if (voBase == null) {
				return;
			}

			voUser = DataPort.maid.GetDataBuyBaseID (_vo.id);
			updataUI ();
		}

		void updataUI(){
			img.sprite = DataPort.func.IconHeadMaid(voBase.id.ToString());
			imgLock.gameObject.SetActive (true);
			imgRed.gameObject.SetActive (false);
			txt_lv.gameObject.SetActive (false);

			if (PanelMaid.instance.currVo.baseData.id == voBase.id) {
				select.gameObject.SetActive (true);
			} else {
				select.gameObject.SetActive (false);
			}

			if (voUser == null) {
				Func.SetGrey (img.gameObject, true,true);
				return;
			}

			if (voUser.lv >= 1) {
				imgLock.gameObject.SetActive (false);
			}

			Func.SetGrey (img.gameObject, false,true);
			txt_lv.gameObject.SetActive (!imgLock.gameObject.activeSelf);
			txt_lv.text = "L" + voUser.lv;

			imgRed.gameObject.SetActive (voUser.lv < 1);
		}

		public void onClick(){
			// Clicking an unowned maid only shows a tip. Otherwise the selection event fires, the
			// list callback reloads the table, and the panel is told of the click.
			if (voUser == null) {
				DataPort.tip.ViewSys (Language.Get(31027));
				return;
			}

			if (MaidMain.instance.EventSelectMaidUI != null) {
				MaidMain.instance.EventSelectMaidUI (voUser);
			}

			if (updataFunc != null) {
				updataFunc ();
			}
			PanelMaid.instance.onClickListBtn ();
		}
	}
}
