/*
 * Builds a daily-mission guide like the plain daily one, but its page message includes a target
 * level and its first step can dismiss the whole guide. The level starts at 20 in addData. If the
 * first daily mission has c_id 2 and a non-empty property, it is read instead from that mission's
 * JSON property "lv". updataEvt then compares the player level against it on each update of the
 * first step.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace Weak.Step
{
	/// <summary>
	/// 任务日常 
	/// </summary>
	public class WeakTip_StepMissionDayLV20 : WeakTip_Step
	{
		/// <summary>
		/// -1 means addData has not run yet; updataEvt does nothing while it holds that value.
		/// </summary>
		private int lv = -1;
		public WeakTip_StepMissionDayLV20():base()
		{
		}
		protected override void addData ()
		{
			// awakeSceneShow is set to false here, before any step is built.
			awakeSceneShow = false;
			var _list = new List<WeakTip_Vo>();
			WeakTip_Vo vo = new WeakTip_Vo();
			vo.name = "任务按钮";
			vo.isOrderPass = true;
			// updataEvt is attached only to the first step, so the level check applies only while
			// that step is active.
			vo.updataFunc = updataEvt;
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
			// Default level. With a property of {"lv":25} on a c_id 2 mission, the message and the
			// dismiss check use 25 instead.
			lv = 20;
			User_mission _user_mission = null;
			if(_user_mission == null) {
				List<User_mission> _missDyList = DataPort.mission.GetAllMissionBuyType(MissionType.MT_DAILY);
				if(_missDyList.Count > 0){
					_user_mission = _missDyList[0];
				}
			}
			if(_user_mission != null && _user_mission.BaseMission != null && _user_mission.BaseMission.c_id == 2 && _user_mission.BaseMission.property != null && _user_mission.BaseMission.property != string.Empty) {
				JsonData data = JsonMapper.ToObject(_user_mission.BaseMission.property);
				lv = (int)data["lv"];
			}
			// The level is passed as the single format argument of text 49022.
			vo.msg = Language.Get(49022, new string[]{lv.ToString()});
			vo.msgPos = new Vector2(0,-133);
			_list.Add(vo);
			ListStep.Add(_list);
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			 return ListStep[0];
		}
		
		/// <summary>
		/// Once the player level reaches lv, the active WeakTip is cleared with hideClear(true).
		/// With lv 20, a player at level 20 or 21 triggers it, while level 19 does not.
		/// </summary>
		public void updataEvt(WeakTip obj){
			if(lv != -1){
				if(DataPort.user.data.lv >= lv){
					if(WeakTip.instances){
						WeakTip.instances.hideClear(true);
					}
				}
			}
		}
		/// <summary>
		/// Same gate as the plain daily guide: openType 1 needs an exact level match, and otherwise
		/// the first daily mission must match _data.mid. A status 2 guide stops at status 1 and
		/// clears weakID; a status 3 guide needs status 1.
		/// </summary>
		public override bool isCanStep (Base_openFunc _data = null)
		{
			if(_data.openType == 1){
				return DataPort.user.data.lv == _data.lv;
			}
			User_mission _user_mission = null;
			List<User_mission> _missDyList = DataPort.mission.GetAllMissionBuyType(MissionType.MT_DAILY);
			if(_missDyList.Count > 0){
				_user_mission = _missDyList[0];
			}
			if(_user_mission == null) {
				return false;//新的日常任务未开启
			}
			if(_user_mission.BaseMission.id != _data.mid) {
				return false;//引导不同的任务，直接结束本次引导
			}
			if(_data.openType == 2 && _user_mission.status == 1){
				if(DataPort.user.data.weakID == _data.typeID){
					DataPort.user.data.weakID = -1;
				}
				return false;
			}
			if(_data.openType == 3 && _user_mission.status != 1){
				return false;
			}
			return true;
		}
	}
}
