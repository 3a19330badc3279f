/*
 * Builds the maid gift guide as three WeakTip_Vo steps: the main menu, the maid button, then the
 * gift button with a localized message. The gift button's location depends on the player's state.
 * findGiftBtn resolves it through DataPort.maid, choosing between an unlock button and a
 * train-gift button. isCanStep shows the guide only while no maid has gained any experience or
 * levels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Maid;
using GetWayTo;

namespace Weak.Step
{
	/// <summary>
	/// 女仆送礼 
	/// </summary>
	public class WeakTip_StepMaid : WeakTip_Step
	{
		public WeakTip_StepMaid():base()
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
			vo.soundKey = "501_01";
			vo.findContTrans = "Left/Cont1";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "女仆按钮";
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("MenuMaid");
			vo.findContTrans = "btnMaid_Click";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "送礼按钮";
			vo.delayShow = 0.3f;
			vo.soundKey = "501_03";
			vo.nextTypes.Add("MaidNoGift");
			vo.findContTrans = "BtmContent/BtnFatYellow";
			// The target depends on maid level, so findGiftBtn picks it at run time alongside the
			// fixed path above.
			vo.findContFunc = findGiftBtn;
			vo.msg = Language.Get(49019);
			vo.msgPos = new Vector2(0,-290);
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
		
		/// <summary>
		/// Uses the maid returned by GetBestNew. Below level 1 it targets the unlock-gift button;
		/// at level 1 or higher it targets the 20-gift train button. If there is no such maid or
		/// the object is not found, go stays null and the callback is skipped.
		/// </summary>
		private void findGiftBtn(Action<GameObject> obj){
			GameObject go = null;
			var user_maidVo = DataPort.maid.GetBestNew();
			if(user_maidVo!=null)
			{
				if(user_maidVo.lv < 1)
				{
					go = GameObject.Find("btnUnLocks/btnUnLockSongLi/btnUnLockSongLi");
				}
				else
				{
					go = GameObject.Find("btnTrains/tarinGift20/btnTarinGift20");
				}
			}
			if(go != null  && obj != null)
			{
				obj(go);
			}
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			 return ListStep[0];
		}
		
		/// <summary>
		/// Returns false as soon as any maid has exp above 0 or lv above 1. A maid at lv 1 with exp
		/// 0 still allows the guide. A null list also returns true.
		/// </summary>
		public override bool isCanStep (Base_openFunc _data = null)
		{
			var list1 =DataPort.maid.GetDataAll();
			if(list1 != null)
			{
				var mv = list1.Find(p=>{return p.exp > 0 || p.lv > 1;});
				if(mv != null)
				{
					return false;
				}
			}
			return true;
		}
	}
}
