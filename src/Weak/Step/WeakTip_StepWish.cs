/*
 * Builds a three-step tip sequence toward the farm's wish button. The farm button step sets end
 * and shows no mask. The next step targets Farm.Menu/BtnWish, and a click-to-advance message
 * follows 0.5 seconds later. The last two steps share next type "Farm" and filter "Farm.Menu",
 * which equals T_FarmMenu.
 */
using System.Collections.Generic;
using Weak;
using Weak.Step;
using UnityEngine;

namespace Weak.Step
{
	/// <summary>
	/// 引导女神界面--> 功能按钮-->魔法农场-->许愿
	/// </summary>
	public class WeakTip_StepWish:WeakTip_Step
	{
		public WeakTip_StepWish (){}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> data = new List<WeakTip_Vo> ();
			WeakTip_Vo t;
			t = new WeakTip_Vo ();
			t.name = "功能按钮";
			t.findContTrans = "BtnFarm"+lastName;;
			t.isOrderPass = true;
			// "tofarm" is the same key as WeakTip_Vo.T_ToFarm.
			t.nextTypes.Add ("tofarm");
			t.isMask = false;
			t.end = true;
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "许愿";
			t.findContTrans="Farm.Menu/BtnWish"+lastName;
			t.delayShow = 0.1f;
			t.nextTypes.Add ("Farm");
			t.nextTypesFilter.Add ("Farm.Menu");
			data.Add (t);
			
			
			t = new WeakTip_Vo ();
			t.name = "提示";
			t.delayShow = 0.5f;
			t.clickNext=1;//点击下个步骤
			t.isFinger = false;
			t.isCricle = false;
			t.nextTypesFilter.Add ("Farm.Menu");
			t.nextTypes.Add ("Farm");
			t.msg = Language.Get(49033);
			t.msgPos = new Vector2(-23,384);
			data.Add (t);
			
			
			ListStep.Add (data);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain=0)
		{
			return ListStep [0];
		}
		
	}
}
