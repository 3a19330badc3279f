/*
 * Builds the puzzle activity guide as three WeakTip_Vo steps: the activities icon, the new-server
 * icon, then the puzzle page message with no finger or circle, advanced by a click. isCanStep
 * limits the guide to accounts still inside the new-activity window. That activity list must not
 * be empty and must contain id 18. The puzzle pet from DataPort.BaseInit must not already be owned
 * at level 1 or higher.
 */
using UnityEngine;
using System.Collections.Generic;
using GetWayTo;

namespace Weak.Step
{
	/// <summary>
	/// 拼图活动结束 
	/// </summary>
	public class WeakTip_StepPicture : WeakTip_Step
	{
		public WeakTip_StepPicture():base()
		{
		}
		protected override void addData ()
		{
			var _list = new List<WeakTip_Vo>();
			WeakTip_Vo vo = new WeakTip_Vo();
			vo.name = "主界活动图标";
			vo.isOrderPass = true;
			vo.nextTypes.Add("MainActivS");
			vo.findContTrans = "ActivS_Click";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "新服图标";
			vo.nextTypes.Add("MainActiv");
			vo.findContTrans = "Activity_Click";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "拼图分页";
			vo.clickNext = 1;
			vo.nextTypes.Add("activBtns10");
			// Empty path: this step targets no object and only shows the message.
			vo.findContTrans = "";
			vo.isFinger = false;
			vo.isCricle = false;
			vo.msg = Language.Get(49023);
			vo.msgPos = new Vector2(0,-522);
			_list.Add(vo);
			ListStep.Add(_list);
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			 return ListStep[0];
		}
		
		public override bool isCanStep (Base_openFunc _data = null)
		{
			// With newActivDays 7, a CreateDay of 7 still passes and 8 ends the guide.
			if(DataPort.user.data.CreateDay > DataPort.activity.newActivDays){//当前时间超过xday天，替换为新活动
				return false;
			}
			if(DataPort.activity.baseActivList.Count == 0){//判断是否开启所有全新活动
				return false;
			}
			var stos = DataPort.activity.baseActivList.Find(p=>{return p.id == 18;});
			if(stos == null){//判断数值策划 是否添加了 当前活动
				return false;
			}
			if(DataPort.BaseInit != null){
				// This ownership check runs only when BaseInit is loaded. If BaseInit is null, the
				// puzzle-pet check is skipped and the guide may show.
				var base_pet = DataPort.pet.SelectFirstBase((DataPort.BaseInit.puzzle));
				var user_pet = DataPort.pet.GetAllUserPet().Find(p=>{return p.pid== base_pet.id;});
				if(user_pet != null && user_pet.lv >= 1){
					return false;
				}
			}
			return true;
		}
	}
}
