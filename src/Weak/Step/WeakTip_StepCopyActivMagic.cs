/*
 * Guides the player from the activity icon into the Magic Forest entry, its first open stage and
 * the fight button. This happens only while isCanStep finds chapter 1's player count equal to its
 * table value. The four-step list comes from addData. The stage step uses findOpenCell to supply
 * the first open cell and listCandNext to answer 1 for an open cell or 2 for a closed one.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	/// 魔法森林
	/// 第一关没有完成时
	/// </summary>
	public class WeakTip_StepCopyActivMagic : WeakTip_Step
	{
		public WeakTip_StepCopyActivMagic ()
		{
			
		}
		
		protected override void addData ()
		{
			// Builds the same eight-name comma-separated string as the other activity-copy guides.
			viewname = "Ladder";
			viewname += ",HeroPet";
			viewname += ",HeroUpgradeMainRole";
			viewname += ",SuperEquip";
			viewname += ",RideDressUp";
			viewname += ",DressUp";
			viewname += ",ActivityYY";
			viewname += ",ChouCardV2";
			List<WeakTip_Vo> list = new List<WeakTip_Vo> ();
			WeakTip_Vo d = new WeakTip_Vo ();
			d.name = "主界面活动副本图标";
			d.isOrderPass = true;
			d.nextTypes.Add ("MainCopyActiv");
			d.findContTrans = "ActCopy_Click";
			list.Add (d);
			d = new WeakTip_Vo ();
			d.name = "活动副本按钮";
			d.delayShow = 0.2f;
			d.nextTypes.Add ("ActivMagic");
			d.findContTrans = "CellResMagic";
			d.msg = Language.Get (49005);
			d.msgPos = new Vector2 (0, -113);
			list.Add (d);
			
			d = new WeakTip_Vo ();
			d.name = "魔法森林第一关";
			d.delayShow = 0.1f;
			d.nextTypes.Add ("f");
			d.nextFunc = listCandNext;
			// 循环查找确认卡片
			d.findContFunc = findOpenCell;
			// The path is shorter than the Kill guide's stage path, but the cell itself still
			// comes from findOpenCell.
			d.findContTrans = "Content/CellRes(Clone)";
			list.Add (d);
			d = new WeakTip_Vo ();
			d.name = "准备战斗界面第一关";
			d.nextTypes.Add ("f");
			d.delayShow = 0.2f;
			d.findContTrans = "btnGoFight_Goto";
			list.Add (d);
			ListStep.Add (list);
			
		}

		/// <summary>
		/// 尝试下一步前的回调
		/// 这里是当打开副本列表后，筛选打开的副本格子给框框使用
		/// </summary>
		/// <param name="arg1">通常是GameObject</param>
		/// <param name="arg2">需要执行end() or err()为1 or 2</param>
		void listCandNext (object arg1, System.Action<int> arg2)
		{
			// If the runtime type is not GameObject, the method returns with no callback.
			if (arg1.GetType () != typeof(GameObject)) {
				
				return;
			}
			Cell_CopyActivInfoItem ausfr = (arg1 as GameObject).GetComponent<Cell_CopyActivInfoItem> ();
			// Open cells give 1 and closed cells give 2. Objects without the cell component give
			// no answer.
			if (ausfr != null && ausfr.isOpen ()) {
				
				arg2 (1);
			} else if (ausfr != null) {
				// 如果是关闭的则需要继续查找下一个
				arg2 (2);
				return;
			}
		}

		void findOpenCell (System.Action<GameObject> obj)
		{
			GameObject nsvzu = GameObject.Find ("CopyActivList/VerticalTableView/Content");
			if (nsvzu) {
				// The scan stops at the first open child. With no open child, or no container, the
				// callback never runs.
				for (int i = 0; i < nsvzu.transform.childCount; i++) {
					Transform arsfr = nsvzu.transform.GetChild (i);
					if (arsfr) {
						Cell_CopyActivInfoItem ausfr = arsfr.GetComponent<Cell_CopyActivInfoItem> ();
						if (ausfr != null && ausfr.isOpen ()) {
							// 永远只找到一个Cell_CopyActiv那里有做限制，模拟优先转向
							obj (ausfr.gameObject);
							return;
						}
					}
				}
			}
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
		
		public override bool isCanStep (Base_openFunc _data = null)
		{
			// Both records come from chapter 1. The player's count comes from DataPort and the
			// base count from the "base_copyActNum" table, queried with "chapter=1".
			User_copyActNum nmu = DataPort.copyAct.GetCopyNumBuyChapter (1);
			Base_copyActNum bce = Singleton.Instance.DBH.SelectFirstDB<Base_copyActNum> ("base_copyActNum", "chapter=" + 1, string.Empty);
			// A missing player or table record blocks the guide instead of comparing against null.
			if (nmu == null || bce == null) {
				return false;
			}
			// The guide shows only on an exact match. For example, 3 against 3 gives true, while 2
			// against 3 or 4 against 3 gives false.
			if (nmu.num == bce.num) {
				return true;
			}
			return false;
		}
	}
}
