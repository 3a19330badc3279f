/*
 * Builds a three-step tip sequence. It goes from the main role button to the star-up entry, which
 * shows message 49029, and then to the final button on the star-up panel. getData returns the
 * first sequence in ListStep, which addData fills.
 */
using System.Collections.Generic;
using Weak;
using UnityEngine;

namespace Weak.Step
{
	/// <summary>
	/// 引导女神界面--> 功能按钮-->打开主角界面-->升星-->升星确认	
	/// </summary>
	public class WeakTip_StepRoleStarUp:WeakTip_Step
	{
		public WeakTip_StepRoleStarUp (){}
		
		protected override void addData ()
		{
			viewname = "HeroUpgradeMainRole";
			List<WeakTip_Vo> data = new List<WeakTip_Vo> ();
			WeakTip_Vo t;
			t = new WeakTip_Vo ();
			t.name = "打开主角面板";
			t.isOrderPass = true;
			t.nextTypes.Add ("MainRole");
			t.findContTrans="BtnRole_Click";
			data.Add (t);

			t = new WeakTip_Vo ();
			t.name = "进入升星按钮";
			t.nextTypes.Add ("RoleStarUp");
			t.findContTrans="StarImage/btnContainer";
			t.msg = Language.Get(49029);
			t.msgPos = new Vector2(0,-188);
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "升星按钮";
			t.delayShow = 0.1f;
			t.nextTypes.Add ("f");
			t.findContTrans="BtmContent/BtnFatYellow";
			data.Add (t);
	
			ListStep.Add (data);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain=0)
		{
			return ListStep [0];
		}
	}
}
