/*
 * Guides from the activity icon to the first-recharge button in two steps. isCanStep allows this
 * only while the user's getFirst flag is false.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak;

namespace Weak.Step
{
	/// <summary>
	///	首充引导
	///	未领取首充时指向活动界面的首充图标
	/// </summary>
	public class WeakTip_StepFirstCharge : WeakTip_Step
	{
		public WeakTip_StepFirstCharge ()
		{
			
		}
		
		protected override void addData ()
		{
			// Same eight-name comma-separated view string as the activity-copy guides.
			viewname = "Ladder";
			viewname += ",HeroPet";
			viewname += ",HeroUpgradeMainRole";
			viewname += ",SuperEquip";
			viewname += ",RideDressUp";
			viewname += ",DressUp";
			viewname += ",ActivityYY";
			viewname += ",ChouCardV2";

			List<WeakTip_Vo> list = new List<WeakTip_Vo> ();

			WeakTip_Vo d = new WeakTip_Vo ();
			d.name = "主界活动图标";
			d.isOrderPass = true;
			d.nextTypes.Add ("MainActivS");
			d.findContTrans = "ActivS_Click";
			list.Add (d);


			d = new WeakTip_Vo ();
			d.name = "首充图标";
			// Waits for "f" once the recharge icon is tapped.
			d.nextTypes.Add ("f");
			d.findContTrans = "BtnFirstRecharge_Click";
			list.Add (d);
			ListStep.Add (list);
			
		}

		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
		
		public override bool isCanStep (Base_openFunc _data = null)
		{
			// Allowed only while getFirst is false. Once it turns true, this guide is no longer
			// offered.
			return !DataPort.user.data.getFirst;
		}
	}
}
