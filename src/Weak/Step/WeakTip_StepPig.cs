/*
 * Builds the boar copy guide as four WeakTip_Vo steps: the activity-copy icon, the boar cell in
 * the copy list, the first boar stage with a localized message, and the go-fight button. While the
 * second step is active, updataFunc toggles its arrow by where the cell sits on the canvas.
 * isCanStep shows the guide only when the player's count for chapter 4 equals the count in the
 * base table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Weak.Step
{
	/// <summary>
	/// 野猪副本开启 
	/// </summary>
	public class WeakTip_StepPig : WeakTip_Step
	{
		public WeakTip_StepPig():base()
		{
		}
		protected override void addData ()
		{
			viewname = "Ladder";
			viewname += ",HeroPet";
			viewname += ",HeroUpgradeMainRole";
			viewname += ",SuperEquip";
			viewname += ",RideDressUp";
			viewname += ",DressUp";
			viewname += ",ActivityYY";
			viewname += ",ChouCardV2";
			var _list = new List<WeakTip_Vo>();
			WeakTip_Vo vo = new WeakTip_Vo();
			vo.name = "主界面活动副本图标";
			vo.isOrderPass = true;
			vo.nextTypes.Add("MainCopyActiv");
			vo.findContTrans = "ActCopy_Click";
			_list.Add (vo);

			vo = new WeakTip_Vo();
			vo.name = "活动副本按钮";
			vo.delayShow = 0.2f;
			vo.nextTypes.Add("ActivPig");
			vo.findContTrans = "CellResPig";
			// Runs updataFunc each update of this step. setArrow on the next line fixes the
			// arrow's offset, rotation and scale for this step.
			vo.updataFunc = updataFunc;
			vo.setArrow(new Vector2(0, 44), new Vector3(0, 0, 90),new Vector3(40,40,22));
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "野猪按钮";
			vo.delayShow = 0.3f;
			vo.nextTypes.Add("PigCell");
			// Targets the first cloned cell under the table content, since the path names no
			// specific entry.
			vo.findContTrans = "VerticalTableView/Content/CellRes(Clone)";
			vo.vectFinger = new Vector2(0,0);
			vo.msg = Language.Get(49024);
			vo.msgPos = new Vector2(0,-50);
			_list.Add(vo);

			vo = new WeakTip_Vo();
			vo.name = "准备战斗界面第一关";
			vo.nextTypes.Add("f");
			vo.delayShow = 0.2f;
			vo.findContTrans = "btnGoFight_Goto";
			_list.Add(vo);
			ListStep.Add(_list);
		}
		
		/// <summary>
		/// Converts the boar cell's world position to a local point on the main canvas through the
		/// UI camera. The arrow is shown only when that point is below y = -190, so a cell at y
		/// -250 gets an arrow and one at y 0 does not. If the cell is not found, the arrow state is
		/// left unchanged.
		/// </summary>
		private void updataFunc(WeakTip obj){
			var bossIconAdd = GameObject.Find("VerticalTableView/Content/CellResPig");
			if(bossIconAdd){
				var Screen = UIController.instance.canvasMain.transform as RectTransform;
				Vector2 v2;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(Screen, UIController.instance.cameraUI.WorldToScreenPoint(bossIconAdd.transform.position), UIController.instance.canvasMain.worldCamera, out v2);
				obj.setArrowVisible(v2.y<-190);
			}
		}
		private void listCandNext(object arg1, Action<int> arg2) {
			if(arg1.GetType() != typeof(GameObject)) {
				return;
			}
			var go = (arg1 as GameObject).GetComponent<Cell_CopyActivInfoItem>();
			if(go != null && go.isOpen()) {
				arg2(1);
			} else {
				if(go != null) {
					arg2(2);
					return;
				}
			}
		}
		
		private void findOpenCell(Action<GameObject> obj){
			var tab = GameObject.Find("CopyActivList/VerticalTableView/Content");
			if(tab){
				for(int i=0;i<tab.transform.childCount;i++){
					var child = tab.transform.GetChild(i);
					if(child){
						Cell_CopyActivInfoItem p = child.GetComponent<Cell_CopyActivInfoItem>();
						if(p != null && p.isOpen()){
							obj(p.gameObject);
							return;
						}
					}
				}
			}
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			 return ListStep[0];
		}
		
		public override bool isCanStep (Base_openFunc _data = null)
		{
			// Both the player's record and the base_copyActNum row are looked up for chapter 4. If
			// either is missing, the guide does not run.
			var stroy = DataPort.copyAct.GetCopyNumBuyChapter(4);
			var base_stroy = Singleton.Instance.DBH.SelectFirstDB<Base_copyActNum>("base_copyActNum",("chapter=" + 4),string.Empty);
			if(stroy == null || base_stroy == null)
			{
				return false;
			}
			// Only an exact match passes. If the base num is 3, a player num of 3 returns true and
			// 2 or 4 returns false.
			if(stroy.num == base_stroy.num){
				return true;
			}
			return false;
		}
	}
}
