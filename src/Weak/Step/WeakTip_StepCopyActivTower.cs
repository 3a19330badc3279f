/*
 * Guides from the activity icon to the tower entry and then to its fight button, in three ordered
 * steps. The first and last steps set sound keys. updataFunc shows the tower button's arrow only
 * when the button sits low enough on the canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	/// 通天塔必须做的一个步骤
	/// 如果有关闭就出现对应的等级提示
	/// </summary>
	public class WeakTip_StepCopyActivTower : WeakTip_Step
	{
		public WeakTip_StepCopyActivTower ()
		{
			
		}
		
		protected override void addData ()
		{
			// Same eight-name comma-separated view string as the sibling activity guides.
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
			d.soundKey = "1706_01";
			d.nextTypes.Add ("MainCopyActiv");
			d.findContTrans = "ActCopy_Click";
			list.Add (d);
			d = new WeakTip_Vo ();
			d.name = "通天塔按钮";
			d.nextTypes.Add ("ActivTower");
			d.findContTrans = "CellResTower";
			d.updataFunc = updataFunc;
			d.setArrow (new Vector2 (0, 44), new Vector3 (0, 0, 90), new Vector3 (40, 40, 22));
			list.Add (d);
			d = new WeakTip_Vo ();
			d.name = "通天塔进入战斗";
			d.delayShow = 0.2f;
			d.nextTypes.Add ("f");
			d.soundKey = "1706_03";
			d.findContTrans = "PanelInfo/btnGoFight";
			d.msg = Language.Get (49008);
			d.msgPos = new Vector2 (0, -355);
			list.Add (d);
			ListStep.Add (list);
			
		}
		
		void updataFunc (WeakTip obj)
		{
			GameObject gak1 = GameObject.Find ("VerticalTableView/Content/CellResTower");
			if (gak1) {
				Vector2 gak;
				// The conversion goes world position, then screen point through the UI camera,
				// then main-canvas local space.
				RectTransformUtility.ScreenPointToLocalPointInRectangle (UIController.instance.canvasMain.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint (gak1.transform.position), UIController.instance.canvasMain.worldCamera, out gak);
				// For example, local y -250 shows the arrow and y -150 hides it.
				obj.setArrowVisible (gak.y < -197);
			}
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// Index 0 is the single list addData built.
			return ListStep [0];
		}
	}
}
