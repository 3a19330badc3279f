/*
 * Builds the friend guide as one ordered list of four WeakTip_Vo steps: open the menu, enter the
 * social screen, point at a fixed add-friend position, then show a localized message with no
 * finger or circle. addData stores that list as the only entry in ListStep, and getData hands it
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
	/// <summary>
	/// 好友开启 
	/// </summary>
	public class WeakTip_StepFriend : WeakTip_Step
	{
		public WeakTip_StepFriend():base()
		{
		}
		protected override void addData ()
		{
			var _list = new List<WeakTip_Vo>();
			WeakTip_Vo vo = new WeakTip_Vo();
			vo.name = "功能按钮";
			// The button path gets the inherited lastName appended, so the lookup depends on
			// whatever suffix the base class holds at build time.
			vo.findContTrans = "BtnMenu"+lastName;
			vo.isOrderPass = true;
			vo.nextTypes.Add("Menu");
			_list.Add (vo);
			
			vo = new WeakTip_Vo();
			vo.name = "进入好友";
			vo.vectFinger = new Vector3(69,269,0);
			vo.findContTrans = "btnSocial"+lastName;
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("Social");
			vo.nextTypesFilter.Add("Menu");
			_list.Add (vo);
			
			vo = new WeakTip_Vo();
			vo.name = "添加好友按钮";
			vo.vectFinger = new Vector3(-30,367,0);
			vo.nextTypes.Add("addFriend");
			_list.Add (vo);
			
			vo = new WeakTip_Vo();
			vo.name = "提示功能";
			vo.delayShow = 0.1f;
			vo.isFinger = false;
			vo.isCricle = false;
			vo.clickNext = 1;
			vo.msg = Language.Get(49015);
			vo.msgPos = new Vector2(0,-404);
			_list.Add(vo);
			ListStep.Add(_list);
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// addData adds exactly one list, so mainAgain has no effect and index 0 is the only
			// valid entry.
			return ListStep[0];
		}
	}
}
