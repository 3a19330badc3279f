/*
 * Guides from the hero button to hero 1005's card, then to a message button whose handler opens
 * the copy select view, and then to the elite button. findFinger picks the card only once it is
 * high enough on screen and freezes the card table while pointing at it. destroyFunc unfreezes the
 * table. nextFunc reports 1 or 0 depending on whether the target has a finger circle attached.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	/// 精英副本提示
	/// 查询是否有未开启或可进入副本，
	/// 是顺序的，默认就是有可开启的才显示
	/// 否则不做任何引导
	/// </summary>
	public class WeakTip_StepElite : WeakTip_Step
	{
		public WeakTip_StepElite ()
		{
			
		}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> list = new List<WeakTip_Vo> ();
			WeakTip_Vo d = new WeakTip_Vo ();
			d.name = "打开英雄界面";
			d.isOrderPass = true;
			d.nextTypes.Add ("HeroPetAwake");
			d.findContTrans = "FloorBtns/BtnHero_Click";
			list.Add (d);
			
			d = new WeakTip_Vo ();
			d.name = "点击柱男";
			d.delayShow = 0.1f;
			d.nextTypes.Add ("HeroPetAwake");
			d.findContTrans = "h";
			d.findContFunc = findFinger;
			d.destroyFunc = destroyFunc;
			d.nextFunc = nextFunc;
			d.msg = Language.Get(49011);
			d.msgPos = new Vector2 (0, -133);
			list.Add (d);
			d = new WeakTip_Vo ();
			// This is an empty pause step with no circle or finger. It waits for "HeroPet1005"
			// before the message step appears.
			d.name = "空";
			d.nextTypes.Add ("HeroPet1005");
			d.isCricle = false;
			d.isFinger = false;
			list.Add (d);

			d = new WeakTip_Vo ();
			d.name = "点击前往副本";
			d.nextTypes.Add ("WeakTipMsgBtn");
			d.findContTrans = "btnGirl/msgBtn";
			d.vectFinger = new Vector3 (-99, 255);

			// The button's label is "快速前往" and its click runs gotoCopy.
			d.msgBtnShow ("快速前往", gotoCopy);
			d.msg = Language.Get(49012);
			d.msgPos = new Vector2 (0, -61);
			list.Add (d);

			d = new WeakTip_Vo ();
			d.name = "精英按钮";
			d.delayShow = 0.1f;
			d.nextTypes.Add ("CopyBtnElite");
			d.nextTypesFilter.Add ("CopyOpen");
			d.findContTrans = "Cont_Elite/btnElite";
			d.vectFinger = new Vector3 (-99, 255);
			list.Add (d);
			ListStep.Add (list);
			
		}

		void findFinger (System.Action<GameObject> action)
		{
			GameObject gobj = GameObject.Find ("HeroPet/card/VerticalTableView");
			if (gobj) {
				Transform trax = gobj.transform.FindChild ("Content");
				if (trax) {
					// Each row child of Content holds cards as its own children, so two loops scan
					// every card in row order.
					for (int i = 0; i < trax.childCount; i++) {
						Transform trax1 = trax.GetChild (i);
						for (int k = 0; k < trax1.childCount; k++) {
							HeroPetCard nvcr = trax1.GetChild (k).GetComponent<HeroPetCard> ();
							if (nvcr != null && nvcr.basePet.id==1005) {
								Vector2 angu = nvcr.transform.parent.TransformToCanvasLocalPosition (UIController.instance.canvasMain);
								// The row's canvas-local y must be at least -380. For example, a
								// row at -400 is skipped and scanning continues, while a row at
								// -300 is used.
								if (angu.y >= -380) {
									TableView tabv = gobj.GetComponent<TableView> ();
									if (tabv) {
										// Freezing the table keeps the card still under the
										// finger. destroyFunc re-enables it.
										tabv.enabled = false;
									}
									if (action != null) {
										action (nvcr.gameObject);
										return;
									}
								}
							}
						}
					}
				}
			}
		}

		void destroyFunc ()
		{
			// Re-enables the same table that findFinger disables, so scrolling comes back when the
			// step ends.
			GameObject gobj = GameObject.Find ("HeroPet/card/VerticalTableView");
			if (gobj) {
				TableView tabv = gobj.GetComponent<TableView> ();
				if (tabv) {
					tabv.enabled = true;
				}
			}
		}

		void nextFunc (object gobj, System.Action<int> act)
		{
			// If the runtime type is not GameObject, the method returns without reporting.
			if (gobj.GetType () != typeof(GameObject)) {
				
				return;
			}
			// A "FingCircle(Clone)" child on the object gives 1. Its absence gives 0.
			Transform trax = (gobj as GameObject).transform.FindChild ("FingCircle(Clone)");
			if (trax) {
				if (act != null) {
					act (1);
				}
			} else {
				if (act != null) {
					act (0);
				}
			}

		}
		
		void gotoCopy ()
		{
			// Opens "CopySelect" and then closes the other mission panels.
			MainController.OpenUI ("CopySelect", null, null, false, false, null);
			MissionListController.closeOtherPanel ();
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
	}
}
