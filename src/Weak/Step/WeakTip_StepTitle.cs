/*
 * Builds a three-step tip sequence. It shows the menu button, then the title button inside the
 * menu (both paths suffixed with lastName), then a finger-free message that advances on click. The
 * second step filters "Menu" and the third filters "dressTab", which matches T_DressBtn.
 */
using System.Collections.Generic;
using Weak;
using UnityEngine;

namespace Weak.Step
{
	/// <summary>
	/// 称号
	/// </summary>
	public class WeakTip_StepTitle:WeakTip_Step
	{
		public WeakTip_StepTitle (){}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> data = new List<WeakTip_Vo> ();
			WeakTip_Vo t;
			t = new WeakTip_Vo ();
			t.name = "功能按钮";
			t.findContTrans = "BtnMenu"+lastName;;
			t.isOrderPass = true;
			t.nextTypes.Add ("Menu");
			
			data.Add (t);

			t = new WeakTip_Vo ();
			t.name = "进入称号";
			// The Vector3 converts implicitly to the Vector2 field, keeping x 69 and y 269.
			t.vectFinger = new Vector3(69,269);
			t.findContTrans = "btnTitle"+lastName;
			t.delayShow = 0.1f;
			t.nextTypes.Add ("title");
			t.nextTypesFilter.Add ("Menu");
			
			data.Add (t);

			t = new WeakTip_Vo ();
			t.name = "提示功能";
			t.delayShow = 0.2f;
			t.isFinger = false;
			t.isCricle = false;
			t.clickNext=1;//点击下个步骤
			t.nextTypesFilter.Add ("dressTab");
			t.msg = Language.Get(49032);
			t.msgPos = new Vector2(0,-345);
			data.Add (t);
			
			ListStep.Add (data);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain=0)
		{
			return ListStep [0];
		}
	}
}
