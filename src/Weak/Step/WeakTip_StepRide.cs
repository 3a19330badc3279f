/*
 * Builds a three-step tip sequence. It highlights the main menu's left container, then the ride
 * button, then a message-only step whose show hook ends the guide when no ride egg is still
 * hatching. viewname is built as a comma-separated list of eight view names. getData returns the
 * first sequence in ListStep, which addData fills.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 引导女神界面--> 功能按钮-->坐骑按钮-->对话框
/// </summary>
namespace Weak.Step
{
	public class WeakTip_StepRide:WeakTip_Step
	{
		public WeakTip_StepRide (){}
		
		protected override void addData ()
		{
			viewname = "Ladder";
			viewname+=",HeroPet";
			viewname+=",HeroUpgradeMainRole";
			viewname+=",SuperEquip";
			viewname+=",RideDressUp";
			viewname+=",DressUp";
			viewname+=",ActivityYY";
			viewname+=",ChouCardV2";
			List<WeakTip_Vo> data = new List<WeakTip_Vo> ();
			WeakTip_Vo t;
			t = new WeakTip_Vo ();
			t.name = "主界面功能按钮";
			t.isOrderPass = true;
			t.nextTypes.Add ("MainMenu");
			t.findContTrans="Left/Cont1";
			t.showFunc =showFunc;
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "坐骑按钮";
			t.nextTypes.Add ("MenuRide");
			t.findContTrans="btnRide_Click";
			data.Add (t);

			t = new WeakTip_Vo ();
			t.name = "竞技场页面";
			t.delayShow = 0.1f;
			t.nextTypes.Add ("f");//关闭提示
			t.showFunc = eggOpen;
			t.clickNext = 1; //点击下个步骤
			t.isFinger = false;
			t.isCricle = false;
			t.msg = Language.Get(49026);
			t.msgPos = new Vector2(0, -392);
			data.Add (t);
			
			ListStep.Add (data);
		}

		void eggOpen()
		{
			// An egg counts as hatching only while hatchTime is set and still after the server
			// time. For example, hatchTime 1000 at curTime 900 qualifies, but at curTime 1000 it
			// does not.
			int curTime = Singleton<Model>.Instance.curServerTime;
			List<User_ride> rides = DataPort.ride.GetUserRides(true);
			List<User_ride> hachingRides = rides.FindAll(d => 
					(d.hatchTime>0)&&((d.hatchTime-curTime)>0)
			);

			if (hachingRides==null||(hachingRides != null && hachingRides.Count == 0))
			{
				// 没有孵化的坐骑蛋会「关闭」下一步引导
				WeakTip.onClickBtnNext(null, "f");
			}
		}

		private void showFunc()
		{
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain=0)
		{
			return ListStep [0];
		}
	}
}
