/*
 * Wraps one monster group level together with the player's copy state. From these it gives the
 * group panel an activation status, a button status and a sort key. All three are fixed in the
 * constructor, so changed copy data needs a new instance.
 */
using UnityEngine.UI;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using LitJson;
namespace MonsterCard{
	public class MonsterGroup_VO {
		private Base_monster_group currData;
		private Base_monster_group nextData;
		private int _statusBtn;
		private int _sortNum;
		private User_monster_copy uscopy;
		private int _status;
		public MonsterGroup_VO(Base_monster_group _base,User_monster_copy _userCopy){
			currData = _base;
			uscopy = _userCopy;
			setData ();
		}
		/// <summary>
		/// 判断为 0未激活 1激活且有下一级 2激活且已是最高级
		/// </summary>
		/// <returns>The status.</returns>
		public int status(){
			return _status;
		}
		/// <returns>The status button.</returns>
		public int statusBtn(){
			return _statusBtn;
		}
		private void setData(){
			_status = 0;
			// Without user copy data, or when the group is not activated, status stays 0. An
			// activated group looks for an entry with the same chapter and type at the next level.
			if (uscopy != null && uscopy.ActivBuyGID(currData.id)) {
				nextData = DataPort.monsterC.listBaseGroup.Find (p => p.chapter==currData.chapter && p.type==currData.type&&p.lv==(currData.lv + 1));
				if(nextData != null){//激活
					_status = 1;
				}else{
					_status = 2;
				}
			}
		
			_statusBtn = DataPort.monsterC.GetGroupStatus(dataVoCurr.id);
			int stNum = 0;
			// Each button status maps to a base sort value, and subtracting type breaks ties. For
			// example, status 2 with type 3 gives 5000 - 3 = 4997. Statuses not listed use 0.
			if (_statusBtn == 0) {
				stNum = 2000;
			}else if(_statusBtn == 1){
				stNum = 3000;
			}else if(_statusBtn == 2){
				stNum = 5000;
			}else if(_statusBtn == 3){
				stNum = 4000;
			}else if(_statusBtn == 4){
				stNum = 1000;
			}
			_sortNum = stNum+dataVoCurr.type*-1;
		}

		public Base_monster_group currCellData(){
			// Shows the next level while one exists, and otherwise the current level.
			if (_status == 0 || _status == 2) {
				return dataVoCurr;
			} else {
				return dataVoNext;
			}
		}

		public Base_monster_group dataVoCurr{
			get{
				return currData;
			}
		}
		public Base_monster_group dataVoNext{
			get{
				return nextData;
			}
		}
		public int sortNum(){
			return _sortNum;
		}
	}
}
