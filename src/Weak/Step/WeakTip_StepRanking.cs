/*
 * Builds the ranking guide as three WeakTip_Vo steps: open the menu, enter the ranking view, then
 * show a localized message that advances on a click. getData returns that one list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weak.Step
{
	/// <summary>
	/// 排行榜开启 
	/// </summary>
	public class WeakTip_StepRanking : WeakTip_Step
	{
		public WeakTip_StepRanking():base()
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
			vo.name = "进入排行榜";
			vo.vectFinger = new Vector3(69,269,0);
			// As with the menu button, the path carries the inherited lastName suffix.
			vo.findContTrans = "btnRanking"+lastName;
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("Ranking");
			vo.nextTypesFilter.Add("Menu");
			_list.Add (vo);

			vo = new WeakTip_Vo();
			vo.name = "提示功能";
			vo.delayShow = 0.1f;
			vo.isFinger = false;
			vo.isCricle = false;
			vo.clickNext = 1;
			vo.nextTypesFilter.Add("dressTab");
			vo.msg = Language.Get(49025);
			vo.msgPos = new Vector2(0,-60);
			_list.Add(vo);
			ListStep.Add(_list);
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// addData stores a single list, so mainAgain is ignored.
			return ListStep[0];
		}
	}
}
