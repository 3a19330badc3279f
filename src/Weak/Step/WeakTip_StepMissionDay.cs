/*
 * Builds the daily-mission guide as three WeakTip_Vo steps: the mission button, the daily tab,
 * then a click-through page message with a sound. isCanStep decides whether to run it from the
 * Base_openFunc settings. For openType 1 the decision rests on the player level. Otherwise it uses
 * the first daily mission from DataPort.mission and checks that mission's id and status.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace Weak.Step
{
	/// <summary>
	/// 任务日常 
	/// </summary>
	public class WeakTip_StepMissionDay : WeakTip_Step
	{
		public WeakTip_StepMissionDay():base()
		{
		}
		protected override void addData ()
		{
			var _list = new List<WeakTip_Vo>();
			WeakTip_Vo vo = new WeakTip_Vo();
			vo.name = "任务按钮";
			vo.isOrderPass = true;
			vo.nextTypes.Add("MainMission");
			vo.findContTrans = "FloorBtns/BtnMission_Click";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "日常任务按钮";
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("MissionDaily");
			vo.findContTrans = "missionDailyBtn";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "日常任务页面";
			vo.delayShow = 0.1f;
			vo.clickNext = 1;
			vo.isFinger = false;
			vo.isCricle = false;
			vo.soundKey = "2003_03";
			int level = 15;
			User_mission user_mission = null;
			if(user_mission == null) {
				List<User_mission> _missDyList = DataPort.mission.GetAllMissionBuyType(MissionType.MT_DAILY);
				if(_missDyList.Count > 0){
					user_mission = _missDyList[0];
				}
			}
			if(user_mission != null && user_mission.BaseMission != null && user_mission.BaseMission.c_id == 2 && user_mission.BaseMission.property != null && user_mission.BaseMission.property != string.Empty) {
				JsonData data = JsonMapper.ToObject(user_mission.BaseMission.property);
				level = (int)data["lv"];
			}
			vo.msg = Language.Get(49021);
			vo.msgPos = new Vector2(0,-133);
			_list.Add(vo);
			ListStep.Add(_list);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			 return ListStep[0];
		}

		public override bool isCanStep (Base_openFunc _data = null)
		{
			// _data is dereferenced at once, so the caller has to pass a non-null Base_openFunc.
			// openType 1 needs an exact level match: with _data.lv 15, level 15 passes and level
			// 16 does not.
			if(_data.openType == 1){
				return DataPort.user.data.lv == _data.lv;
			}
			User_mission _user_mission = null;
			List<User_mission> _missDyList = DataPort.mission.GetAllMissionBuyType(MissionType.MT_DAILY);
			// Only the first daily mission in the list is considered.
			if(_missDyList.Count > 0){
				_user_mission = _missDyList[0];
			}
			if(_user_mission == null) {
				return false;//新的日常任务未开启
			}
			if(_user_mission.BaseMission.id != _data.mid) {
				return false;//引导不同的任务，直接结束本次引导
			}
			// openType 2 guides a mission that is not yet at status 1. Once it reaches status 1,
			// weakID is reset to -1 if it still points at this guide, and the guide stops.
			if(_data.openType == 2 && _user_mission.status == 1){
				if(DataPort.user.data.weakID == _data.typeID){
					DataPort.user.data.weakID = -1;
				}
				return false;
			}
			// openType 3 is the reverse and runs only while the mission is at status 1.
			if(_data.openType == 3 && _user_mission.status != 1){
				return false;
			}
			return true;
		}
	}
}
