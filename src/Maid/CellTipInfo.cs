/*
 * Fills and shows a talent tip for gold, gift or box, chosen by _type 0, 1 or 2; any other type
 * sets only the title. Each branch lists the current level and value. When base_maid_talent has a
 * next-level row and base_maid_exp has a row with that talent level, it adds the next value and
 * the maid name and level from that exp row; otherwise it appends the 31043 note. onClick hides
 * the tip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Maid	{
	public class CellTipInfo : MonoBehaviour {

		[SerializeField]
		private Text title;
		[SerializeField]
		private Text info;

		private Base_maidTalent vo;

		void Awake () {

		}

		public void setData(Base_maidTalent _vo, int _type, string _name){
			vo = _vo;
			// A null talent only shows a system tip and leaves the panel as it was.
			if (vo == null) {
				DataPort.tip.ViewSys (Language.Get (31034));
				return;
			}
			title.text = Language.Get (31035);
			
			// The next rows are looked up at lv + 1. For example, current lv 2 queries lv=3, and
			// the exp row is then searched by goldlv, giftlv or boxlv = 3.
			Base_maidTalent next = Singleton.Instance.DBH.SelectFirstDB<Base_maidTalent> ("base_maid_talent", "lv=" + (vo.lv + 1), string.Empty);
			gameObject.SetActive (true);
			if (_type == 0) {
				info.text = Language.Get (31036) + vo.lv + "\n" + Language.Get (31039) + "  " + vo.gold;
				if (next != null) {
					// Only the first exp row with this gold level is used.
					Base_maidExp goldexp = Singleton.Instance.DBH.SelectFirstDB<Base_maidExp> ("base_maid_exp", "goldlv=" + (vo.lv + 1), string.Empty);

					if (goldexp != null) {
						info.text = info.text + "\n" + Language.Get (31033) + "\n" + Language.Get (31039) + "  " + next.gold;
						Base_maid maid = Singleton.Instance.DBH.SelectFirstDB<Base_maid> ("base_maid", "id=" + goldexp.mid, string.Empty);
						// The maid line is appended only if base_maid has a row for the exp row's
						// mid.
						if (maid != null) {
							info.text = info.text + "\n（" + Language.Get (31042) + maid.name + " " + Language.Get (47) + goldexp.lv + "）";
						}
					} else {
						// The same note is appended whether the exp row or the next talent row is
						// missing.
						info.text = info.text + "\n（" + Language.Get (31043) + "）";
					}
				} else {
					info.text = info.text + "\n（" + Language.Get (31043) + "）";
				}
			}
			else if (_type == 1) {
				info.text = Language.Get (31037) + vo.lv + "\n" + Language.Get (31040) + "  " + vo.gift;
				if (next != null) {
					Base_maidExp giftexp = Singleton.Instance.DBH.SelectFirstDB<Base_maidExp> ("base_maid_exp", "giftlv=" + (vo.lv + 1), string.Empty);

					if (giftexp != null) {
						info.text = info.text + "\n"  + Language.Get (31033) + "\n" + Language.Get (31040) + "  " + next.gift;
						Base_maid maid = Singleton.Instance.DBH.SelectFirstDB<Base_maid> ("base_maid", "id=" + giftexp.mid, string.Empty);
						if (maid != null) {
							info.text = info.text + "\n（" + Language.Get (31042) + maid.name + " " + Language.Get (47) + giftexp.lv + "）";
						}
					} else {
						info.text = info.text + "\n（" + Language.Get (31043) + "）";
					}
				} else {
					info.text = info.text + "\n（" + Language.Get (31043) + "）";
				}
			}
			else if (_type == 2) {
				info.text = Language.Get (31038) + vo.lv + "\n" + Language.Get (31041) + "  " + vo.box;
				if (next != null) {
					Base_maidExp boxexp = Singleton.Instance.DBH.SelectFirstDB<Base_maidExp> ("base_maid_exp", "boxlv=" + (vo.lv + 1), string.Empty);

					if (boxexp != null) {
						info.text = info.text + "\n" + Language.Get (31033) + "\n" + Language.Get (31041) + "  " + next.box;
						Base_maid maid = Singleton.Instance.DBH.SelectFirstDB<Base_maid> ("base_maid", "id=" + boxexp.mid, string.Empty);
						if (maid != null) {
							info.text = info.text + "\n（" + Language.Get (31042) + maid.name + " " + Language.Get (47) + boxexp.lv + "）";
						}
					} else {
						info.text = info.text + "\n（" + Language.Get (31043) + "）";
					}
				} else {
					info.text = info.text + "\n（" + Language.Get (31043) + "）";
				}
			}
		}

		public void onClick(){
			gameObject.SetActive (false);
		}
	}
}
