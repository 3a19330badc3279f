/*
 * Guides the player through the function menu into the dress-up view and then shows a message
 * step. The three steps run in order. Each target path gets the inherited lastName suffix.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	///	时装引导
	///	从功能菜单进入时装界面
	/// </summary>
	public class WeakTip_StepDress : WeakTip_Step
	{
		public WeakTip_StepDress ()
		{
			
		}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> list = new List<WeakTip_Vo> ();

			WeakTip_Vo d = new WeakTip_Vo ();
			d.name = "功能按钮";
			// The button path is "BtnMenu" plus lastName, and the next step's path carries the
			// same suffix.
			d.findContTrans = "BtnMenu" + lastName;
			d.isOrderPass = true;
			d.nextTypes.Add ("Menu");
			list.Add (d);

			d = new WeakTip_Vo ();
			d.name = "进入时装";
			d.vectFinger = new Vector3 (69, 269);
			d.findContTrans = "btnDressup" + lastName;
			d.delayShow = 0.1f;
			d.nextTypes.Add ("DressUp");
			// The menu filter pairs with the first step's "Menu" type.
			d.nextTypesFilter.Add ("Menu");
			list.Add (d);

			d = new WeakTip_Vo ();
			d.name = "提示功能";
			d.delayShow = 0.2f;
			// This step shows neither finger nor circle. It carries only the message and sets
			// clickNext to 1.
			d.isFinger = false;
			d.isCricle = false;
			d.clickNext = 1;
			d.nextTypesFilter.Add ("dressTab");
			d.msg = Language.Get(49010);
			d.msgPos = new Vector2 (0, -368);
			list.Add (d);

			ListStep.Add (list);

		}
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
	}
}
