/*
 * Guides from the farm button to the seed button, then to a message step with an arrow, in three
 * ordered steps. Paths carry the inherited lastName suffix. Both later steps filter on
 * "Farm.Menu".
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	/// 岛上已经开放
	/// 来木之上修复也有但暂时没修复好
	/// </summary>
	public class WeakTip_StepFarm : WeakTip_Step
	{
		public WeakTip_StepFarm ()
		{
			
		}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> list = new List<WeakTip_Vo> ();
			
			WeakTip_Vo d = new WeakTip_Vo ();
			d.name = "功能按钮";
			d.findContTrans = "BtnFarm" + lastName;
			d.isOrderPass = true;
			d.nextTypes.Add ("tofarm");
			d.isMask = false;
			// Only this first step sets end to true.
			d.end = true;
			list.Add (d);
			
			d = new WeakTip_Vo ();
			d.name = "种植";
			d.delayShow = 0.1f;
			d.findContTrans = "Farm.Menu/BtnSeed" + lastName;
			d.nextTypes.Add ("Farm");
			// The seed and arrow steps share the same filter and next type.
			d.nextTypesFilter.Add ("Farm.Menu");
			list.Add (d);
			
			d = new WeakTip_Vo ();
			d.name = "箭头拖动种子";
			d.delayShow = 0.5f;
			d.nextTypesFilter.Add ("Farm.Menu");
			d.nextTypes.Add ("Farm");
			d.msg = Language.Get(49014);
			d.msgPos = new Vector2 (-23, 384);
			// The arrow is set up only on this last step.
			d.setArrow (new Vector2 (-235, -34), new Vector3 (0, 0, 91.6f), new Vector3 (35, 35, 22));
			list.Add (d);
			
			ListStep.Add (list);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
	}
}
