/*
 * Builds a two-step tip sequence. It highlights the chat button, whose path is suffixed with
 * lastName, then shows a message with no finger or circle that advances on click (clickNext 1).
 */
using System.Collections.Generic;
using Weak;
using Weak.Step;
using UnityEngine;

namespace Weak.Step
{
	/// <summary>
	/// 聊天按钮
	/// </summary>
	public class WeakTip_StepTalk:WeakTip_Step
	{
		public WeakTip_StepTalk (){}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> data = new List<WeakTip_Vo> ();
			WeakTip_Vo t;
			t = new WeakTip_Vo ();
			t.name = "聊天按钮";
			t.findContTrans = "BtnTalk"+lastName;
			t.isOrderPass = true;
			t.nextTypes.Add ("Chat");
			
			data.Add (t);

			t = new WeakTip_Vo ();
			t.name = "提示功能";
			t.delayShow = 0.1f;
			t.isFinger = false;
			t.isCricle = false;
			t.vectFinger = new Vector2(-99,255);
			t.msg = Language.Get(49030);
			t.clickNext=1;//点击下个步骤
			t.msgPos = new Vector2(0,-410);
			data.Add (t);
			
			ListStep.Add (data);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain=0)
		{
			return ListStep [0];
		}
	}
}
