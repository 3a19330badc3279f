/*
 * Guides from the hero button to the first equipment slot, then to the refine button and finally
 * to the one-key button, in four ordered steps. The first path gets the inherited lastName suffix.
 * The last step carries the message and sets clickNext to 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	///	装备精练跳转步骤
	///	
	///	默认高优先级
	/// </summary>
	public class WeakTip_StepEquipUp : WeakTip_Step
	{
		public WeakTip_StepEquipUp ()
		{
			
		}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> list = new List<WeakTip_Vo> ();

			WeakTip_Vo d = new WeakTip_Vo ();
			d.name = "主界面主角按钮";
			d.findContTrans = "BtnHero" + lastName;
			d.isOrderPass = true;
			d.nextTypes.Add ("Hero");
			// isMask is off only on this first step.
			d.isMask = false;
			list.Add (d);

			d = new WeakTip_Vo ();
			d.name = "equipUpGrade";
			d.vectFinger = new Vector3 (-43, 437);
			d.delayShow = 0.2f;
			d.findContTrans = "EquipItem1";
			d.nextTypes.Add ("EquipUpgrade");
			list.Add (d);
			
			d = new WeakTip_Vo ();
			d.name = "装备精炼按钮";
			d.vectFinger = new Vector3 (-43, 437);
			d.delayShow = 0.2f;
			d.findContTrans = "BaseFullListFrame/BtnFatBlue";
			d.nextTypes.Add ("TEquipUp");

			list.Add (d);
			d = new WeakTip_Vo ();
			d.name = "提示功能";
			d.delayShow = 0.3f;
			d.findContTrans = "BtnOneKey";
			// The final step points at BtnOneKey but lists no nextTypes, only clickNext 1.
			d.clickNext = 1;
			d.msg = Language.Get(49013);
			d.msgPos = new Vector2 (0, -54);
			list.Add (d);
			
			ListStep.Add (list);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// Returns the single list built in addData.
			return ListStep [0];
		}
	}
}
