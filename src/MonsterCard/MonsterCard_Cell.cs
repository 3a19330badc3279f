/*
 * Shows one monster group as a card and handles its activation request. setData stores a
 * MonsterGroup_VO and calls UpdataUI. UpdataUI maps the group's statusBtn code to the button's
 * label and state, and fills the two property texts. It then fills the inner icon list, where
 * cellfunc writes each monster's owned and needed counts. onClickLvUp sends "Monster.upGroup" with
 * a group id, and cb handles the reply through MonsterCardMain's shared static instance.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using LitJson;

namespace MonsterCard{
	public class MonsterCard_Cell : MonoBehaviour {
		[SerializeField]private Text txt_currProperty;
		[SerializeField]private Text txt_nextProperty;
		[SerializeField]CellItemList listCell;
		[SerializeField]Button btn_activ;
		[SerializeField]Text txt_btn;
		[SerializeField]GameObject finsh;
		private MonsterGroup_VO data;
		/// <summary>
		/// Server time of the last activation request, used to allow at most one request per
		/// second.
		/// </summary>
		private int currTime;
		/// <summary>
		/// The button label captured at click time, later inserted into the success tip.
		/// </summary>
		private string tipString;

		void Start () {
		}

		public void setData(MonsterGroup_VO _data){
			data = _data;
			UpdataUI ();
		}
		public MonsterGroup_VO getVo(){
			return data;
		}
		/// <summary>
		/// 更新st4界面
		/// </summary>
		public void UpdataUI() {
			btn_activ.gameObject.SetActive (true);
			finsh.gameObject.SetActive (false);

			// Status codes 0 and 1 grey out and disable the button, 2 and 3 enable it, and 4 hides
			// it and shows the finished marker instead.
			if (data.statusBtn () == 0) {//需要购买章节
				txt_btn.text = Language.Get (26009);
				Func.SetGrey (btn_activ.gameObject,true);btn_activ.enabled = false;
			} else if (data.statusBtn () == 1) {//条件不足
				txt_btn.text = Language.Get (33);
				Func.SetGrey (btn_activ.gameObject,true);btn_activ.enabled = false;
			} else if (data.statusBtn () == 2) {//需要购买章节基础
				txt_btn.text = Language.Get (26009);
				Func.SetGrey (btn_activ.gameObject, false);
				btn_activ.enabled = true;
			} else if (data.statusBtn () == 3) {
				//提升天赋
				txt_btn.text = Language.Get (33);
				Func.SetGrey (btn_activ.gameObject, false);
				btn_activ.enabled = true;
			} else if (data.statusBtn () == 4) {
				//满级
				btn_activ.gameObject.SetActive (false);
				finsh.gameObject.SetActive (true);
			}

			// Codes 0 and 2 show the plain name and the current properties. Other codes add the
			// level and preview the next level's properties, or leave the preview blank when there
			// is no next level.
			if (data.statusBtn () == 0 || data.statusBtn () == 2) {
				txt_currProperty.text = data.dataVoCurr.name;
				txt_nextProperty.text = data.dataVoCurr.getProInfo();
			} else {
				txt_currProperty.text = data.dataVoCurr.name+" " + Language.Get (26016, new string[]{ data.dataVoCurr.lv.ToString() });
				if (data.dataVoNext != null) {
					txt_nextProperty.text = Language.Get (26017) + " " + data.dataVoNext.getProInfo ();
				} else {
					txt_nextProperty.text = string.Empty;
				}
			}
			setcell ();
		}
		void setcell() {
			listCell.setData (data.dataVoCurr.monster, ',');
			listCell.newObjCB = cellfunc;
		}

		/// <summary>
		/// Index i picks entry i of currCellData().monsterArr, in the form "x_mid:need". For
		/// example, "a_1203:5" gives mid 1203 and need 5. Owning 7 shows green "5/5" because the
		/// count is clamped, owning 2 shows red "2/5", and owning none shows red "0/5".
		/// </summary>
		void  cellfunc(GameObject _obj, CommonCell cell, int i) {
			cell.transform.SetParent (_obj.transform.FindChild ("contParent").GetComponent<Transform>(), false);
			cell.onPointerClick = clickCell;

			Text txt_num = _obj.transform.FindChild ("txt_numMy").GetComponent<Text> ();
			string str = "<color>";
			if (data.currCellData () != null) {
				// Status 2, or no cell data, shows a grey "-/-" instead of counts.
				if (data.status () == 2) {
					txt_num.text = "<color=#6C6C6C>-/-</color>";
				} else {
					string[] _arr = data.currCellData ().monsterArr [i].ToArray(':');
					int mid = int.Parse (_arr [0].ToArray ('_') [1]);
					int num = int.Parse (_arr [1]);//必要
					int currNum = 0;//当前
					User_monster userMonster = DataPort.monsterC.GetMonsterBuyMid (mid);
					str ="<color=#ff0000>";
					if (userMonster != null) {//背包存在，判断数量
						currNum = userMonster.num;
						if (currNum >= num) {
							currNum = num;
							str = "<color=#00ff00>";
						}
							
					}
					txt_num.text =str + currNum + "/" + num+"</color>";
				}
			} else {
				txt_num.text = "<color=#6C6C6C>-/-</color>";
			}
		}
			
			void clickCell(CommonCell obj) {
				MainController.OpenUI ("MonsterInfo", MainController.ContainerFrontTop, obj.Data.originData,true);
		}

		//激活
		public void onClickLvUp() {
			// Ignores the click when less than one server second has passed since the last
			// request.
			if (Singleton.Instance.curServerTime - currTime < 1)
				return;
			currTime = Singleton.Instance.curServerTime;
			tipString = txt_btn.text;

			JsonData json = new JsonData ();
			// Status 0 sends the current group id. Otherwise it sends the next level's id, falling
			// back to the current id when there is no next level.
			if (data.status () == 0) {//购买章节基础
				json["groupid"] = data.dataVoCurr.id;
			} else {
				if (data.dataVoNext != null) {
					json["groupid"] = data.dataVoNext.id;
				} else {
					json["groupid"] = data.dataVoCurr.id;
				}
			}
			// Cleared before the request; MonsterCardMain's page-change methods set it back to
			// true.
			MonsterCardMain.instances.isRefresh = false;
			SocketController.api ("Monster.upGroup",json, cb);
		}

		void cb(JsonData obj) {
			// A reply counts as success only if it contains "user_monster_copy"; any other reply
			// is ignored here.
			if (((IDictionary)obj).Contains ("user_monster_copy")) {
				DataPort.tip.ViewSys (Language.Get (26018, new string[]{ tipString }));
				DataPort.monsterC.selfPro = null;
				DataPort.pet.UpdateFormationFight ();
				// The main view may already be destroyed, in which case instances is null.
				if (MonsterCardMain.instances != null) {
					MonsterCardMain.instances.playClickSound ();
					if (!MonsterCardMain.instances.isUpdatePetFight) {
						// Makes MonsterCardMain.OnDestroy call UpdateAllUserPet.
						MonsterCardMain.instances.isUpdatePetFight = true;
					}
				}
			}
		}
			void OnDestroy() {
			}
		}
}
