/*
 * Builds the guild guide as two WeakTip_Vo steps stored in ListStep. The first step points at the
 * guild icon on the main screen. The second step shows a localized message with no finger or
 * circle and advances on a click. Before building the steps, addData sets the inherited viewname
 * to a comma-separated list of view names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GetWayTo;
using MonsterCard;
namespace Weak.Step
{
	/// <summary>
	/// 公会开启 
	/// </summary>
	public class WeakTip_StepGuild : WeakTip_Step
	{
		public WeakTip_StepGuild():base()
		{
		}
		protected override void addData ()
		{
			// viewname ends up as eight names joined by commas, starting with "Ladder" and ending
			// with "ChouCardV2". The Ladder, Maid, MaidOut and Pig steps build the identical
			// string.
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
			vo.name = "主界面公会图标";
			// isOrderPass is set only on the first step of every list shown here, marking where
			// each guide starts.
			vo.isOrderPass = true;
			vo.nextTypes.Add("MainGuild");
			vo.findContTrans = "Guild_Click";
			_list.Add (vo);
			
			vo = new WeakTip_Vo();
			vo.name = "公会提示";
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("f");			
			vo.isFinger = false;
			vo.isCricle = false;
			vo.clickNext = 1;
			vo.msg = Language.Get(49017);
			vo.msgPos = new Vector2(0,-180);
			_list.Add(vo);

			ListStep.Add(_list);
		}
		private void destroyNext(){
			var obj = GameObject.Find("PanelInfo/VerticalTableView");
			if(obj){
				obj.GetComponent<TableView>().enabled = true;
			}
		}
		private void findBtn(Action<GameObject> obj){
			var p = GameObject.Find("PanelInfo/VerticalTableView/Content");
			if(p)
			{
				for(int i=0;i<p.transform.childCount;i++){
					var child = p.transform.GetChild(i);
					var cell = child.GetComponent<MonsterCard_Cell>();
					if(cell.getVo().dataVoCurr.lv == 1 && cell.getVo().dataVoCurr.type == 1 && cell.getVo().statusBtn() == 2 && obj != null)
					{
						obj(cell.transform.Find("btnActiv").gameObject);
						p.transform.parent.GetComponent<TableView>().enabled = false;
						return;
					}
				}
			}
		}
		private void updataFunc(WeakTip obj){
			var bossIconAdd = GameObject.Find("VerticalTableView/Content/CellResMonster");
			if(bossIconAdd){
				var Screen = UIController.instance.canvasMain.transform as RectTransform;
				Vector2 v2;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(Screen, UIController.instance.cameraUI.WorldToScreenPoint(bossIconAdd.transform.position), UIController.instance.canvasMain.worldCamera, out v2);
				obj.setArrowVisible(v2.y<-190);
			}
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// A single list is stored, so mainAgain is ignored.
			return ListStep[0];
		}
	}
}
