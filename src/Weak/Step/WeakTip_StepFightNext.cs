/*
 * Builds a one-step guide that points at the fight result's "LayBtn/btnY2" button and waits for
 * "FightNextBtn".
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	/// 战斗完成找下一关
	/// </summary>
	public class WeakTip_StepFightNext : WeakTip_Step
	{
		public WeakTip_StepFightNext ()
		{
			
		}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> list = new List<WeakTip_Vo> ();

			WeakTip_Vo d = new WeakTip_Vo ();
			d.name = "战斗返回按钮";
			d.isOrderPass = true;
			d.nextTypes.Add ("FightNextBtn");
			d.findContTrans = "LayBtn/btnY2";
			list.Add (d);
			ListStep.Add (list);
		}

		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// Index 0 is the single one-step list.
			return ListStep [0];
		}
	}
}
