/*
 * Draws one snatch-log entry: who took rewards, how long ago, the gold, gift and box amounts, and
 * a kill button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Maid	{
	public class CellMaidLogRes : MonoBehaviour {

		[SerializeField]
		private GameObject 	gold;
		[SerializeField]
		private GameObject	gift;
		[SerializeField]
		private GameObject 	box;
		[SerializeField]
		private Text	txt_name;
		[SerializeField]
		private Text 	txt_gold;
		[SerializeField]
		private Text	txt_gift;
		[SerializeField]
		private Text 	txt_box;

		private User_maidSnatchLog vo;
		// Use this for initialization
		void Start () {

		}

		public void setData(User_maidSnatchLog _vo){
			txt_gold.text = string.Empty;
			txt_gift.text = string.Empty;
			txt_box.text = string.Empty;
			txt_name.text = string.Empty;
			vo = _vo;
			updataUI ();
		}

		void updataUI(){
			// Seconds elapsed since the log time, given to dateFormat in its "about" style. For
			// example, server time 1000 and log time 400 give 600.
			int endTime = Singleton.Instance.curServerTime - vo.time;
			txt_name.text = Language.Get (31028,new string[1]{vo.name}) + "(" + Func.dateFormat ("about",endTime) + ")";

			// Fields 0, 1 and 2 are read as gold, gift and box, and int.Parse throws on a
			// non-number. An icon hides at zero, but its text is still set.
			string[] reward = DataPort.maid.getAward (vo.award);
			int gold = int.Parse (reward [0]);
			int gift = int.Parse (reward [1]);
			int box = int.Parse (reward [2]);

			this.gold.SetActive (gold != 0);
			this.gift.SetActive (gift != 0);
			this.box.SetActive (box != 0);

			txt_gold.text = "-" + gold;
			txt_gift.text = "-" + gift;
			txt_box.text = "-" + box;
		}

		public void OnClickKill(){
			Base_vip vipBase = DataPort.vip.SelectFirstBase (DataPort.user.data.vip);

			// The kill is refused when the VIP level's headoff allowance minus the kills already
			// used is exactly zero.
			if (vipBase.headoff - DataPort.user.data.headoffNum == 0) {
				DataPort.tip.ViewSys (Language.Get (31017));
				return;
			}

			MaidTipManage.instance.ShowKill (vo.ouid);
		}
	}
}
