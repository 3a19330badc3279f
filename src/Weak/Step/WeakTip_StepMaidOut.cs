/*
 * Builds the maid outing guide as five WeakTip_Vo steps, in order: main menu, maid button, outing
 * button with a localized message, one-key outing, and the confirm button in the outing tip.
 * getData returns that single list. isCanStep gates the guide on the player owning at least one
 * maid and on the outing count being below DataPort.maid.travelMaxNum.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GetWayTo;

namespace Weak.Step
{
	/// <summary>
	/// 女仆出游
	/// </summary>
	public class WeakTip_StepMaidOut : WeakTip_Step
	{
		public WeakTip_StepMaidOut():base()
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
			vo.name = "主界面功能按钮";
			vo.isOrderPass = true;
			vo.nextTypes.Add("MainMenu");
			vo.findContTrans = "Left/Cont1";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "女仆按钮";
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("MenuMaid");
			vo.findContTrans = "btnMaid_Click";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "出游按钮";
			vo.delayShow = 0.3f;
			vo.nextTypes.Add("MaidOut");
			vo.findContTrans = "Maid/UI/btnOut";
			vo.msg = Language.Get(49020);
			// Unlike the other messages in these steps, this one is placed above centre with a
			// positive y.
			vo.msgPos = new Vector2(0,273);
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "一键出游";
			vo.nextTypes.Add("MaidOutOneKey");
			vo.findContTrans = "cellProperty/cellOneKeyOut/btnOneKey";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "出游tip";
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("MaidTipOutBtn");
			vo.findContTrans = "MaidTipOut/btnOut/btnOut";
			_list.Add(vo);
			ListStep.Add(_list);
		}
		private void findGoPig(Action<GameObject> obj){
			var p = GameObject.Find("GetWayTo/VerticalTableView/Content");
			if(p)
			{
				var look = p.transform;
				
				for(int i=0;i<look.childCount;i++){
					var child = look.GetChild(i);
					GetWayCellTo cell = child.GetComponent<GetWayCellTo>();
					if(cell != null && cell.VO.gotoType == GoToType.Pig){
						var go = cell.transform.FindChild("btngoto");
						if(go && obj != null){
							obj(go.gameObject);
						}
					}
				}
			}
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			 // One list is stored, so mainAgain does not change the result.
			 return ListStep[0];
		}
		
		/// <summary>
		/// Shows the guide only when at least one maid exists and maidNum is below travelMaxNum.
		/// With travelMaxNum 3, maidNum 2 returns true, while maidNum 3 returns false. With no maid
		/// at all it returns false without checking the count.
		/// </summary>
		public override bool isCanStep (Base_openFunc _data = null)
		{
			bool lastMark = DataPort.maid.IsHasLeastOneMaid();
			if(lastMark){
				if(DataPort.user.data.maidNum >= DataPort.maid.travelMaxNum){
					return false;
				}
			}else{
				return false;
			}
			return true;
		}
	}
}
