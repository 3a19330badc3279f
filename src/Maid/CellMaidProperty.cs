/*
 * Shows a maid's three talent levels, the next-level bonus, and talent tips on click. setData
 * finds the maid's next-level row in base_maid_exp, plus the first row from there on that has info
 * text, and updataUI writes the texts. The talent levels come from the newest maid, or from its
 * predecessor when the newest is level 0. At max level, the bonus text and hpSlide move to their
 * alternate positions.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Maid	{
	public class CellMaidProperty : MonoBehaviour {

		[SerializeField]
		private Text[]	txtLvs;
		[SerializeField]
		private Text 	txtNextAdd;
		[SerializeField]
		private CellTipInfo tipObj;

		[SerializeField]
		private GameObject	hpSlide;

		User_maid 		vo;
		User_maid	 	voBaseNew;
		Base_maidExp	exp;
		List<Base_maidExp> listExp;
		string 			info;

		/// <summary>
		/// Anchored positions for txtNextAdd and hpSlide: the old pair is used below max level, the
		/// max pair at max level.
		/// </summary>
		Vector2 			oldVectTxt = new Vector2(0,-435);
		Vector2 			maxVectTxt = new Vector2(0,-487);
		Vector2 			oldVectSlide = new Vector2(107,-473);
		Vector2 			maxVectSlide = new Vector2(107,-560);
		// Use this for initialization
		void Start () {
		}

		public void setData(User_maid _vo){
			vo = _vo;
			exp = null;
			listExp = Singleton.Instance.DBH.SelectDB<Base_maidExp> ("base_maid_exp", "mid=" + vo.baseData.id, string.Empty);
			int len = listExp.Count;
			info = string.Empty;
			for (int i = 0; i < len; i++) {
				// The next-level row has the same mid and lv one above the maid's, so a level 3
				// maid uses the lv 4 row. The inner loop then scans forward from that row for the
				// first non-empty info, so a later level's note can show.
				if (listExp [i].mid == vo.mid && listExp[i].lv == vo.lv + 1) {
					exp = listExp [i];
					for (int j = i; j < len; j++) {
						if (listExp [j].info != null && listExp[j].info.Length > 0) {
							info = Language.Get (31031,new string[]{listExp [j].lv.ToString ()}) + "," + listExp [j].info;
							j = len;
						}
					}
					i = len;

					break;
				}
			}

			updataUI ();

		}

		void updataUI(){
			voBaseNew = DataPort.maid.GetBestNew ();
			// A level 0 newest maid is replaced by its predecessor through preid.
			if (voBaseNew.lv == 0 && voBaseNew.baseData.preid != 0) {
				voBaseNew = DataPort.maid.GetDataBuyBaseID (voBaseNew.baseData.preid);
			}
			if (vo == null) {
				return;
			}

			txtLvs [0].text = "L" + voBaseNew.goldlv;
			txtLvs [1].text = "L" + voBaseNew.giftlv;
			txtLvs [2].text = "L" + voBaseNew.boxlv;

			if (vo.lv >= vo.baseData.max) {
				txtNextAdd.alignment = TextAnchor.MiddleCenter;
				txtNextAdd.text = Language.Get (31032);
				RectTransform rt = txtNextAdd.GetComponent<RectTransform> ();
				rt.anchoredPosition = maxVectTxt;
				RectTransform prt = hpSlide.GetComponent<RectTransform> ();
				prt.anchoredPosition = maxVectSlide;
			} else {
				// With no next-level row found, the bonus text is left blank.
				if (exp != null) {
					txtNextAdd.alignment = TextAnchor.MiddleLeft;
					txtNextAdd.text = Language.Get (31033) + exp.getProInfo () + "    " + info;
				} else {
					txtNextAdd.text = string.Empty;
				}
				RectTransform rt = txtNextAdd.GetComponent<RectTransform> ();
				rt.anchoredPosition = oldVectTxt;
				RectTransform prt = hpSlide.GetComponent<RectTransform> ();
				prt.anchoredPosition = oldVectSlide;
			}
		}

		public void onClickGold(){
			// Each talent button looks up base_maid_talent by voBaseNew's matching level and
			// passes type 0, 1 or 2 to CellTipInfo.
			Base_maidTalent talentGold = Singleton.Instance.DBH.SelectFirstDB<Base_maidTalent> ("base_maid_talent", "lv=" + voBaseNew.goldlv, string.Empty);
			tipObj.setData (talentGold, 0, voBaseNew.baseData.name);
		}

		public void onClickGift(){
			Base_maidTalent talentGift = Singleton.Instance.DBH.SelectFirstDB<Base_maidTalent> ("base_maid_talent", "lv=" + voBaseNew.giftlv, string.Empty);
			tipObj.setData (talentGift,1, voBaseNew.baseData.name);
		}

		public void onClickBox(){
			Base_maidTalent talentBox = Singleton.Instance.DBH.SelectFirstDB<Base_maidTalent> ("base_maid_talent", "lv=" + voBaseNew.boxlv, string.Empty);
			tipObj.setData (talentBox,2, voBaseNew.baseData.name);
		}

		public	void	onClickProperty(){
			MaidTipManage.instance.ShowProperty (vo);
		}
	}
}
