/*
 * Builds a guide from the main-screen activity icon through an open stage in the copy list to the
 * fight button. addData fills ListStep with one ordered list of four steps. The third step pairs
 * findOpenCell, which supplies the first open list cell, with listCandNext, which reports whether
 * a clicked object is open or closed. updataFunc toggles the second step's arrow from a cell's
 * on-screen height.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	///	活动副本二级选择，一般有等级限制
	///	默认高优先级
	/// </summary>
	public class WeakTip_StepCopyActivKill : WeakTip_Step
	{
		public WeakTip_StepCopyActivKill ()
		{
			
		}
		
		protected override void addData ()
		{
			// The eight appends give one comma-separated string, "Ladder,HeroPet,...,ChouCardV2",
			// the same string the other activity steps here build.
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
			d.nextTypes.Add ("ActivKill");
			d.findContTrans = "CellResKill";
			d.updataFunc = updataFunc;
			d.setArrow (new Vector2 (0, 44), new Vector3 (0, 0, 90), new Vector3 (40, 40, 22));
			list.Add (d);
			
			d = new WeakTip_Vo ();
			d.name = "剿灭余党按钮";
			d.delayShow = 0.3f;
			d.nextTypes.Add ("f");
			d.nextFunc = listCandNext;
			// 循环查找确认卡片
			d.findContFunc = findOpenCell;
			d.findContTrans = "VerticalTableView/Content/CellRes(Clone)";
			d.vectFinger = Vector2.zero;
			d.msg = Language.Get (49004);
			d.msgPos = new Vector2 (0, -193);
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
			// If the runtime type is not GameObject, the method returns without calling arg2, so
			// no result is reported.
			if (arg1.GetType () != typeof(GameObject)) {
				
				return;
			}
			Cell_CopyActivInfoItem ausfr = (arg1 as GameObject).GetComponent<Cell_CopyActivInfoItem> ();
			// An open cell reports 1 and a closed cell reports 2. An object without
			// Cell_CopyActivInfoItem falls through and reports nothing.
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
				// Children are checked in sibling order, so the first open cell wins. If the
				// container is missing or no cell is open, obj is never called.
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
		
		/// <summary>
		/// 活动副本下拉判定
		/// 转动状态后，位置会变，需要重新判断
		/// </summary>
		/// <param name="obj">Object.</param>
		void updataFunc (WeakTip obj)
		{
			GameObject gak1 = GameObject.Find ("VerticalTableView/Content/CellResTower");
			if (gak1) {
				Vector2 gak;
				// The cell's world position goes through the UI camera to a screen point and then
				// into the main canvas's local space, so the threshold below is in canvas units.
				RectTransformUtility.ScreenPointToLocalPointInRectangle (UIController.instance.canvasMain.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint (gak1.transform.position), UIController.instance.canvasMain.worldCamera, out gak);
				// For example, a cell at local y 300 shows the arrow and one at y 500 hides it.
				obj.setArrowVisible (gak.y < 442);
			}
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// ListStep only gets the single list built in addData, so index 0 is the whole guide.
			return ListStep [0];
		}
		
		public override bool isCanStep (Base_openFunc _data = null)
		{
			// Always allowed, because no player state is checked.
			return true;
		}
	}
}
