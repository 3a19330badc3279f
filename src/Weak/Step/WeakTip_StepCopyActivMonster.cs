/*
 * Leads from the activity icon to the monster-codex entry, then to an activation button and
 * finally to the fight button. findBtn picks the activation target and disables scrolling on the
 * codex table while it is pointed at. destroyNext turns scrolling back on when that step ends. If
 * no card qualifies but a monster copy still has activations, findBtn fires "MonsterActiv" itself
 * so the guide can move on.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	/// 魔物图鉴
	/// 1级的守住必须有
	///	激活一个
	///	1级的挑战必须有
	///	默认高优先级
	/// </summary>
	public class WeakTip_StepCopyActivMonster : WeakTip_Step
	{
		public WeakTip_StepCopyActivMonster ()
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
			d.name = "魔物图鉴按钮";

			d.delayShow = 0.5f;
			d.nextTypes.Add ("ActivMonster");
			d.findContTrans = "CellResMonster";
			d.updataFunc = updataFunc;
			d.setArrow (new Vector2 (0, 44), new Vector3 (0, 0, 90), new Vector3 (40, 40, 22));
			list.Add (d);

			d = new WeakTip_Vo ();
			d.name = "魔物图鉴激活按钮";
			d.delayShow = 0.5f;
			d.nextTypes.Add ("MonsterActiv");

			// findBtn and destroyNext work as a pair: the first disables the table's scrolling and
			// the second re-enables it.
			d.findContFunc = findBtn;
			d.destroyFunc = destroyNext;

			d.soundKey = "3101_03";
			d.findContTrans = "Cell_Card(Clone)/btn_manito";
			
			d.msg = Language.Get (49006);
			d.msgPos = new Vector2 (0, -355);
			list.Add (d);

			d = new WeakTip_Vo ();
			d.name = "魔物挑战按钮";
			d.nextTypes.Add ("f");
			// The fight step filters on "MonsterActiv", the same type the activation step waits
			// for and the one findBtn raises as a fallback.
			d.nextTypesFilter.Add ("MonsterActiv");

			d.findContTrans = "topCellCont/contOpen/btnFight";
			d.msg = Language.Get (49007);
			d.msgPos = new Vector2 (0, -75);
			list.Add (d);
			ListStep.Add (list);
		}

		void destroyNext ()
		{
			// This is the same TableView that findBtn disables, found at the content's parent
			// path.
			GameObject ausfr = GameObject.Find ("PanelInfo/VerticalTableView");
			if (ausfr) {
				ausfr.GetComponent<TableView> ().enabled = true;
			}
		}
		
		void findBtn (System.Action<GameObject> obj)
		{
			GameObject gobx = GameObject.Find ("PanelInfo/VerticalTableView/Content");

			if (gobx) {
				for (int i = 0; i < gobx.transform.childCount; i++) {
					Transform trax = gobx.transform.GetChild (i);

					// Each row is expected to carry MonsterCard_Cell, and the cell's fields are
					// read without a null check.
					MonsterCard.MonsterCard_Cell mCell = trax.GetComponent<MonsterCard.MonsterCard_Cell> ();

					// A card qualifies only at level 1, type 1 and button status 2, and only when
					// a callback was given. The first match in row order is used.
					if (mCell.getVo ().dataVoCurr.lv == 1 && mCell.getVo ().dataVoCurr.type == 1 && mCell.getVo ().statusBtn () == 2 && obj != null) {
						obj (mCell.transform.Find ("btn_manito").gameObject);
						// Scrolling is stopped so the pointed-at button keeps its place until
						// destroyNext runs.
						gobx.transform.parent.GetComponent<TableView> ().enabled = false;
						return;
					}
				}
				
				
				// This runs only when no card matched. The first copy whose ActivNumAndMax()[0] is
				// above zero triggers "MonsterActiv" with a null sender, and the scan stops there.
				List<User_monster_copy> lucp = DataPort.monsterC.GetCopyAll ();
				for (int i = 0; i < lucp.Count; i++) {
					if (lucp [i].ActivNumAndMax () [0] > 0) {
							WeakTip.onClickBtnNext (null, "MonsterActiv");
						return;
					}
				}
			}

		}

		void updataFunc (WeakTip obj)
		{
			GameObject gak1 = GameObject.Find ("VerticalTableView/Content/CellResMonster");
			if (gak1) {
				Vector2 gak;
				RectTransformUtility.ScreenPointToLocalPointInRectangle (UIController.instance.canvasMain.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint (gak1.transform.position), UIController.instance.canvasMain.worldCamera, out gak);
				// The arrow shows only below canvas-local y -190. For example, y -250 shows it and
				// y -100 hides it.
				obj.setArrowVisible (gak.y < -190);
			}
		}
		
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// Returns the only list, the one built in addData.
			return ListStep [0];
		}
	}
}
