/*
 * Builds the furnace guide as one list of four WeakTip_Vo steps: open the menu, enter the forge,
 * select its compose tab, then show a localized message that advances on a click. The first two
 * targets use the inherited lastName suffix. The compose tab is found by a fixed hierarchy path
 * instead. getData returns that single list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weak.Step
{
	/// <summary>
	/// 魂师系统 
	/// </summary>
	public class WeakTip_StepFurnace : WeakTip_Step
	{
		public WeakTip_StepFurnace():base()
		{
		}
		protected override void addData ()
		{
			var _list = new List<WeakTip_Vo>();
			WeakTip_Vo vo = new WeakTip_Vo();
			vo.name = "功能按钮";
			vo.findContTrans = "BtnMenu"+lastName;
			vo.isOrderPass = true;
			vo.nextTypes.Add("Menu");
			_list.Add (vo);
			
			vo = new WeakTip_Vo();
			vo.name = "进入熔化炉";
			vo.vectFinger = new Vector3(69,269,0);
			vo.findContTrans = "btnForge"+lastName;
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("Forge");
			vo.nextTypesFilter.Add("Menu");
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "魂石合成";
			vo.vectFinger = new Vector3(69,269,0);
			// An absolute hierarchy path without lastName, so it only matches while the forge view
			// sits under that exact parent chain.
			vo.findContTrans = "Forge/BaseListFrame/TabCompose";
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("ForgeCompose");
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "提示功能";
			vo.delayShow = 0.2f;
			vo.isFinger = false;
			vo.isCricle = false;
			vo.clickNext = 1;
			vo.nextTypesFilter.Add("dressTab");
			vo.msg = Language.Get(49016);
			vo.msgPos = new Vector2(0,-345);
			_list.Add(vo);
			ListStep.Add(_list);
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			 // Only one list is added by addData, so index 0 is returned regardless of mainAgain.
			 return ListStep[0];
		}
	}
}
