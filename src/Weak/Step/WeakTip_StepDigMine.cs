/*
 * Guides from the activity icon to the mining entry and then to the first block in the mine view,
 * in three steps. findFinger supplies that block as the first child of the mine list background.
 * updataFunc shows the entry's arrow only when the entry sits near the bottom of the canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	/// 挖矿
	/// 如果有关闭就出现对应的等级提示
	/// 如果有还可以进入就出现提示
	/// 如果均没有就隐藏
	/// </summary>
	public class WeakTip_StepDigMine : WeakTip_Step
	{
		public WeakTip_StepDigMine ()
		{
			
		}
		
		protected override void addData ()
		{
			// Same eight-name comma-separated view string as the other activity guides.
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
			d.nextTypes.Add ("ActivDig");
			d.findContTrans = "CellResDig";
			d.updataFunc = updataFunc;
			d.setArrow (new Vector2 (0, 44), new Vector3 (0, 0, 90), new Vector3 (40, 40, 22));
			list.Add (d);
			d = new WeakTip_Vo ();
			d.name = "矿区界面";
			d.delayShow = 0.2f;
			d.nextTypes.Add ("f");
			d.findContTrans = "Cell_CopyActi_dig(Clone)";
			// The finger target comes from findFinger, using the first child under the mine list
			// background.
			d.findContFunc = findFinger;
			d.msg = Language.Get (49009);
			d.msgPos = new Vector2 (0, -112);

			list.Add (d);
			
			ListStep.Add (list);
		}
		
		void findFinger (System.Action<GameObject> obj)
		{
			GameObject gak = GameObject.Find ("CopyActiv_dig/VerticalTableView/BG");
			if (gak) {
				Transform trax = null;
				// With no children, trax stays null and the callback is skipped. A missing
				// background object skips it as well.
				if (gak.transform.childCount > 0) {
					trax = gak.transform.GetChild (0);
				}
				if (trax == null) {
					return;
				}
				obj (trax.gameObject);
			}
		}
		
		void updataFunc (WeakTip obj)
		{
			GameObject gak1 = GameObject.Find ("VerticalTableView/Content/CellResDig");
			if (gak1) {
				Vector2 gak;
				RectTransformUtility.ScreenPointToLocalPointInRectangle (UIController.instance.canvasMain.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint (gak1.transform.position), UIController.instance.canvasMain.worldCamera, out gak);
				// The arrow shows below canvas-local y -360. For example, y -400 shows it and y
				// -300 hides it.
				obj.setArrowVisible (gak.y < -360);
			}
		}
		
		void findOpenCell (System.Action<GameObject> obj)
		{
			// Walks the copy-list children in order and passes the first open
			// Cell_CopyActivInfoItem to obj. Nothing is passed if none is open.
			GameObject nsvzu = GameObject.Find ("CopyActivList/VerticalTableView/Content");
			if (nsvzu) {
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
			// Always allowed, with no player-state check.
			return true;
		}
	}
}
