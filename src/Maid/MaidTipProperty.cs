/*
 * Shows combined maid stats and one maid's level-by-level bonus list. OnBeforEnter takes the
 * User_maid passed through UIViewPipeline under "MaidTipProperty". updataUI then fills eight
 * labels from two Property records computed over all of the user's maids, and builds a rich-text
 * list from the base_maid_exp rows for that maid's base id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Maid
{
	public class MaidTipProperty : MonoBehaviour
	{
		[SerializeField]
		private LanguageLabel[] languageLabel;
		[SerializeField]
		private Text txt_info;
		
		private User_maid vo;
		// Use this for initialization
		void Start ()
		{
			
		}
		// before view enter
		public void OnBeforEnter(){
			object cacheData = UIViewPipeline.Get("MaidTipProperty",false);
			vo = (User_maid)cacheData;

			updataUI ();

		}

		private void updataUI(){
			if (vo == null) {
				return;
			}
			// Entry 0 of the result fills labels 0–3 and entry 1 fills labels 4–7, each as hp,
			// attack, pDef and mDef with "f0" rounding, so 1234.6 shows "1235".
			Property[] maidPro = DataPort.maid.GetMaidProperty (DataPort.maid.getAllUserMaids (),true);
			Property nowAllPro = maidPro [0];
			Property allPro = maidPro [1];

			languageLabel [0].text = nowAllPro.hp.ToString ("f0");
			languageLabel [1].text = nowAllPro.attack.ToString ("f0");
			languageLabel [2].text = nowAllPro.pDef.ToString ("f0");
			languageLabel [3].text = nowAllPro.mDef.ToString ("f0");

			languageLabel [4].text = allPro.hp.ToString ("f0");
			languageLabel [5].text = allPro.attack.ToString ("f0");
			languageLabel [6].text = allPro.pDef.ToString ("f0");
			languageLabel [7].text = allPro.mDef.ToString ("f0");


			// Rows are those whose mid equals the maid's base id, used in the order returned.
			List<Base_maidExp> maidExps = Singleton.Instance.DBH.SelectDB <Base_maidExp>("base_maid_exp","mid="+vo.baseData.id);

			string tmpTxt = string.Empty;
			string tmpTxt2 = " ";
			string spaceStr = string.Empty;
			// Starting at 1 leaves the first returned row out of the list.
			for (int i = 1; i < maidExps.Count; i++) {
				tmpTxt2 = " ";
				// A row with info text puts that text on its own line indented by eight spaces;
				// otherwise the info (empty or null) follows a single space.
				if (maidExps [i].info != null && !maidExps [i].info.Equals (string.Empty)) {
					tmpTxt2 += "\n        " ;
				}

				// The padding keeps the bonus text aligned: level 5 gets four spaces after it and
				// level 12 gets three.
				if (maidExps [i].lv >= 10) {
					spaceStr = "   ";
				} else {
					spaceStr = "    ";
				}

				// Rows at or below the maid's current level use one color and higher rows another;
				// every row ends with a newline.
				if (maidExps [i].lv <= vo.lv) {
					tmpTxt = tmpTxt +"<color=#A95612>" + Language.Get ("MaidTip_ProtLvText")
						+ maidExps [i].lv + spaceStr
						+ maidExps [i].getProInfo () 
						+ tmpTxt2 
						+ maidExps [i].info+"</color>\n";
				} else {
					tmpTxt = tmpTxt +"<color=#A17A3F>" + Language.Get ("MaidTip_ProtLvText")
						+ maidExps [i].lv + spaceStr
						+ maidExps [i].getProInfo () 
						+ tmpTxt2
						+ maidExps [i].info+"</color>\n";
				}
					
			}

			txt_info.text = tmpTxt;
		}
		/// <summary>
		/// Triggered when user clicks close view button
		/// </summary>
		public void OnClickClose()
		{	
			UIViewSwitcher.LoadToState(null, "MaidTipProperty");
		}
	}
}
