/*
 * Runs the main role's skill panel. It builds skill cells from the role's skills and mirrors
 * equipped skills into the equip slots. Learn, upgrade, equip, swap, remove and reset actions are
 * each sent as a socket request. While the panel is enabled it registers drag callbacks with
 * FollowObjVo under key 2, and it removes them on disable, so drag events reach this panel only
 * while it is active. Most success callbacks end with UpdateUI, which rebuilds cells and slots
 * from Data.Skills and then refreshes the skill point text and the red-dot markers.
 */
using UnityEngine;
using System;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;


	/// <summary>
	/// Data is the role's User_pet, assigned from DataPort.user.Role in OnBeforeShow. Instance
	/// points at this panel from Awake until OnDestroy.
	/// </summary>
	public class HeroSkillControllerMainRole : UIDataController<User_pet>
	{
		//表情技能装备
		[SerializeField]private GameObject skillEquipedPanel;
		//Skill数据
		[SerializeField] List<User_skill> dataList ;
		//TableView
		[SerializeField] TableView tbView;
		//Prefab 特殊技能
		[SerializeField] RectTransform prefabSuperCell;
		//Prefab 技能
		[SerializeField] RectTransform prefabCell;
		//Prefab 装备技能
		[SerializeField] RectTransform prefabSkillIcon;

		//学习和升级特效
		[SerializeField] GameObject[] preEffSkill;
		//Trans装备技能
		[SerializeField] private FollowObjTarget[] transEquipedSkill;
		//技能点
		[SerializeField] Text txtSkillLeastInfo;
		//装备技能音效
		[SerializeField] AudioClip audioSkillEquip;
		//升级学习技能音效
		[SerializeField] AudioClip audioUpgradeAndStudy;
		//heroSKillCell_Mainrole
		[SerializeField] HeroSkillCell_MainRole[] heroSkillCellMainRoles;
		//神秘技能升级图标
		[SerializeField] Transform mysteryUpgradeCell;
		/// <summary>
		/// Parent transforms for skill cells. A skill with sort n is placed under entry n-1, and
		/// entry 0 also receives the type 3 skill's cell.
		/// </summary>
		[SerializeField] Transform[] normalSkillCellTrans;
		//单例
		public static HeroSkillControllerMainRole Instance;

		public HeroSkillControllerMainRole ()
		{
	
		}
		void Awake ()
		{
				Instance = this;
				// A nine-entry cache of cells indexed by sort-1, replacing whatever the inspector
				// assigned. UpdateUI fills entries lazily, so later refreshes reuse the same
				// cells, and OnDestroy destroys the non-null ones.
				heroSkillCellMainRoles = new HeroSkillCell_MainRole[9];
				for (int i = 0; i < 9; i++) {
						heroSkillCellMainRoles [i] = null;
				}
		}

		//显示前加载数据
		protected void OnBeforeShow ()
		{
				WeakTip.NextStep ("clickSkillPanel",false);
				// The role becomes this controller's data, and UpdateUI reads its skill list from
				// it.
				Data = DataPort.user.Role;
		}

		protected void OnAfterShow ()
		{
				Teach.StepNext (-1, -1);
		}

		//注册
		private void OnEnable ()
		{
				FollowObjVoSetting sttRegister = new FollowObjVoSetting ();
				sttRegister.onNewRes = OnNewSkillIcon;
				sttRegister.onPutRes = OnPutSkillIcon;
				sttRegister.onRemoveRes = OnRemoveSkillIcon;
				sttRegister.onReplaceRes = OnReplaceSkillIcon;
				// The four drag callbacks are registered under key 2. Each of them also returns
				// early unless the dragged resource's tag is 2.
				FollowObjVo.AddSetting (2, sttRegister);
		}

		//销毁
		private void OnDisable ()
		{
				// Removing key 2 stops drag events from being routed here while the panel is
				// disabled.
				FollowObjVo.RemoveSetting (2);
		}

		private void HandlerListOpenSkills (List<User_skill> data)
		{
				dataList = data;
		}

		//为技能装备赋值
		public override void UpdateUI ()
		{
				// dataList is refreshed from the role's current skills before any cell is touched.
				HandlerListOpenSkills (data.Skills);//取得相应技能
				//特殊技能
				foreach (User_skill us in dataList) {
						
					// Type 3 skills use the special prefab and cache slot 0. Here the info
					// callbacks are reassigned on every pass, while normal cells keep callbacks
					// that were already set.
					if (us.BSkill.type == 3) {	
						if (heroSkillCellMainRoles [0] == null) {
							var skillCell_MainRole =(Instantiate(prefabSuperCell).GetComponent<HeroSkillCell_MainRole>());
							skillCell_MainRole.transform.SetParent(normalSkillCellTrans[0].transform,false);
							heroSkillCellMainRoles[0]=skillCell_MainRole;
						}	
						var sc =heroSkillCellMainRoles [0];
						sc.onUpgrade = OnUpgradeSkill;
						sc.onLearn = OnLearnSkill;
						sc.OnHideUserSkillInfo=HeroUpgrade_MainRole.instance.OnHideSkillInfo;
						sc.OnShowUserSkillInfo=HeroUpgrade_MainRole.instance.OnShowSkillInfo;
						sc.userPet = data;
						this.heroSkillCellMainRoles [0].Data=us;
					}
					else if (us.BSkill.sort <= normalSkillCellTrans.Length) {
						// Reached only when sort is at most normalSkillCellTrans.Length, so sort-1
						// indexes the parent array. For example, sort 2 uses cache entry 1 under
						// parent 1. Skills with a larger sort get no cell.
						if (this.heroSkillCellMainRoles [us.BSkill.sort - 1] == null) {
								var skillCell_MainRole =(Instantiate(prefabCell).GetComponent<HeroSkillCell_MainRole>());
								skillCell_MainRole.transform.SetParent(normalSkillCellTrans[us.BSkill.sort-1].transform,false);
								heroSkillCellMainRoles[us.BSkill.sort - 1]=skillCell_MainRole;
						}
						var sc=heroSkillCellMainRoles [us.BSkill.sort - 1];
						sc.onUpgrade = OnUpgradeSkill;
						sc.onLearn = OnLearnSkill;
						if(sc.OnHideUserSkillInfo==null)
							sc.OnHideUserSkillInfo=HeroUpgrade_MainRole.instance.OnHideSkillInfo;
						if(sc.OnShowUserSkillInfo==null)
							sc.OnShowUserSkillInfo=HeroUpgrade_MainRole.instance.OnShowSkillInfo;
						sc.userPet = data;
						sc.Data=us;
					}
				}

				//技能装备
				List<User_skill> usEquips = Data.Skills.FindAll (d => d.equip > 0 && d.BSkill.type != 3);
				// Equipped non-type-3 skills carry equip values 1 to 3, and each value names slot
				// equip-1 in transEquipedSkill. For every slot number, the matching skill's icon
				// is reused or created. A slot with no matching skill has its current icon
				// detached and destroyed.
				for (int i = 1; i <= 3; i++) {
						User_skill us = usEquips.Find (d => d.equip == i);
						if (us != null) {	//不为空的情况下
								FollowObjTarget tr = transEquipedSkill [us.equip - 1];
								var icon = tr.GetComponentInChildren<HeroSkillIcon> ();
								// A new icon is placed at the slot's origin with unit scale and
								// bound to the slot through its FollowObjRes.
								if (icon == null) {
										icon = ((Instantiate (prefabSkillIcon)).GetComponent<HeroSkillIcon> ());
										Transform tCell = icon.transform;
										tCell.SetParent (tr.transform);
										tCell.localPosition = Vector3.zero;
										tCell.localScale = Vector3.one;
										icon.GetComponent<FollowObjRes> ().SetTarget (tr);
								}
								icon.UserSkill = us;
								icon.HideBackground (true);
						} else {
								FollowObjTarget tr = transEquipedSkill [i - 1];
								if (tr.curRes != null) {
										tr.curRes.SetTarget (tr, true);
										GameObject.Destroy (tr.curRes.gameObject);
								}
						}
				}
	
				// While the tutorial is running, the FollowObjTarget on the first two slots is
				// disabled.
				if (TeachStepManage.IsTeach ()) {
						for (int i = 0; i < 2; i++) {
								(transEquipedSkill [i].GetComponent<FollowObjTarget> ()).enabled = false;
						}
				}
				UpdateUISkillPoint ();
				RedMessageActivity ();
		}
		
		//更新技能时间
		public void UpdateSkillTime ()
		{
				UpdateUISkillPoint ();
		}

		//更新技能点
		private void UpdateUISkillPoint ()
		{
				// The skill point text is written only when Data is the role.
				if (Data.IsRole ()) {
						txtSkillLeastInfo.text = FormatSkillPoint ();
				}
		}

		//技能点格式化
		private string FormatSkillPoint ()
		{
				// A count above zero gets one colour and a count of zero or less gets the other.
				// For example, 3 points gives "00ff00ff" and "3" as the two arguments, which are
				// filled into text 12038 using '*' as the delimiter.
				int num = DataPort.user.GetUser ().skillNum;
				string color = num > 0 ? "00ff00ff" : "ffffffff";
				return Language.Get(12038, new string[2] {
						color,
						num.ToString ()
				}, '*');
		}

		private void RedMessageActivity ()
		{
				// Red-dot markers are updated from the most specific path up to "role".
				DataPort.redMessage.UpdateMessageByName ("role/upgradeSkill/study", null);
				DataPort.redMessage.UpdateMessageByName ("role/upgradeSkill", null);
				DataPort.redMessage.UpdateMessageByName ("role", null);
		}


		//学习技能
		private void OnLearnSkill (HeroSkillCell_MainRole sc, Vector3 skillPosition)
		{
				//传参
				JsonData j = new JsonData ();
				j.SetJsonType (JsonType.Object);
				// The unlock request identifies the skill only by its sort. On success it plays
				// the learn effect, refreshes the UI, plays the sounds and advances the tutorial.
				j ["sort"] = sc.Data.BSkill.sort;
				//发送请求
				SocketController.api ("Skill.UnlockRoleSkill", j, delegate(JsonData data) {
						// The effect is spawned from the pool under this panel at the clicked
						// cell's position, and ObjectDestroyInPool is added to it with a 3 second
						// delayTime.
						GameObject gameObject = (ObjectPoolManager.Spawn (preEffSkill [1]));
						Transform effScript = gameObject.transform;
						effScript.parent = base.transform;
						effScript.position = skillPosition;
						gameObject.AddComponent<ObjectDestroyInPool> ().delayTime = 3.0f;
						UpdateUI ();
						//播放升级和学习技能的音效
						Common.SoundManager.I.PlayKeySound2D (audioUpgradeAndStudy);
						MasterAudio.PlaySound ("Click2");
						Teach.StepNext (-1, -1);
						WeakTip.NextStep ("TskillEnd",false);
				}, true);
		}

		//升级技能
		private void OnUpgradeSkill (HeroSkillCell_MainRole sc, Vector3 position)
		{
				WeakTip.NextStep ("XXOOa",false);				
				JsonData j = new JsonData ();
				j.SetJsonType (JsonType.Object);
				j ["pid"] = sc.Data.pid;
				j ["skillid"] = sc.Data.skillid;
				// The request is sent only when the user has skill points. Otherwise text 12039 is
				// shown and nothing is sent. This method never changes skillNum itself.
				if (DataPort.user.GetUser ().skillNum > 0) {
						SocketController.api ("Skill.UpdateSkillLv", j, delegate(JsonData p) {
								// Follows the same pattern as learning, using preEffSkill[0] as
								// the upgrade effect.
								GameObject gameObject = ObjectPoolManager.Spawn (preEffSkill [0]);
								Transform t = gameObject.transform;
								t.parent = base.transform;
								t.position = position;
								gameObject.AddComponent<ObjectDestroyInPool> ().delayTime = 3.0f;
								UpdateUI ();
								Common.SoundManager.I.PlayKeySound2D (audioUpgradeAndStudy);
								Teach.StepNext (-1, -1);
						}, true);
				} else {
						DataPort.tip.ViewSys (Language.Get (12039, null, '#'), false);
				}
	}

		//重置
		public void OnClickResetEquipedSkill ()
		{
				WeakTip.NextStep ("XXOOa",false);

				JsonData data = new JsonData ();
				data.SetJsonType (JsonType.Object);
				// One entry is added per occupied slot, keyed by the slot's index and holding
				// remove = 1, so a single ChangeSkill call clears every equipped slot. If no slot
				// is occupied, an empty object is sent.
				for (int i = 0; i < transEquipedSkill.Length; i++) {
						if (transEquipedSkill [i].curRes != null) {
								JsonData j = new JsonData ();
								j.SetJsonType (JsonType.Object);
								j ["remove"] = 1;
								data [transEquipedSkill [i].index.ToString ()] = j;
						}
				}
				SocketController.api ("Skill.ChangeSkill", data, delegate(JsonData j) {
						HandlerListOpenSkills (this.data.Skills);
						// The local icons are destroyed before UpdateUI, so the refresh starts
						// from empty slots.
						DestroyEquipsSkills ();
						UpdateUI ();
				}, true);
		}

		//销毁装备技能
		void DestroyEquipsSkills ()
		{
				for (int i = 0; i < transEquipedSkill.Length; i++) {
						FollowObjTarget tr = transEquipedSkill [i];
						if (tr.curRes != null) {
								// curRes is cleared so that later checks treat the slot as empty.
								tr.curRes.SetTarget (tr, true);
								Destroy (tr.curRes.gameObject);
								tr.curRes = null;
						}
				}
		}



		private void OnNewSkillIcon (FollowObjDrag drag, FollowObjRes res)
		{
				if (res.tag != 2) {
						return;
				}
				HeroSkillIcon skillIcon = res.GetComponent<HeroSkillIcon> ();
				if (skillIcon == null) {
						return;
				}
				// The dragged-out icon takes its skill from the HeroSkillCell_MainRole on the drag
				// handle's parent, and its background is hidden to match the equipped icons.
				HeroSkillCell_MainRole skillCell = drag.transform.parent.GetComponent<HeroSkillCell_MainRole> ();
				skillIcon.UserSkill = skillCell.Data;
				skillIcon.HideBackground (true);
		}

		private void OnPutSkillIcon (FollowObjTarget lastTarget, FollowObjRes res)
		{
				if (res.tag != 2) {
						return;
				}
				WeakTip.NextStep ("XXOOa",false);

				HeroSkillIcon skillIcon = res.GetComponent<HeroSkillIcon> ();
				JsonData j = new JsonData ();
				j.SetJsonType (JsonType.Object);
				JsonData jInfo = new JsonData ();
				jInfo.SetJsonType (JsonType.Object);
				jInfo ["skillid"] = skillIcon.UserSkill.skillid;
				// The request is keyed by the index of the slot the icon now occupies and carries
				// the skill id to place there. lastTarget is not read.
				j [res.curTarget.index.ToString ()] = jInfo;
				SocketController.api ("Skill.ChangeSkill", j, delegate(JsonData data) {
						//播放装备技能的音效
						Common.SoundManager.I.PlayKeySound2D (audioSkillEquip);
						Transform newEffTran = res.gameObject.GetComponent<Transform> ();
						// The equip effect is spawned on the icon's transform with a duration
						// argument of 2 seconds.
						ObjectPoolManager.Spawn (preEffSkill [2], newEffTran, 2.0f);
						UpdateUI ();
						Teach.StepNext (-1, -1);
				}, true);
		}
		
		private void OnReplaceSkillIcon (FollowObjRes from, FollowObjRes to)
		{
				if (from.tag != 2 || to.tag != 2) {
						return;
				}
				WeakTip.NextStep ("XXOOa",false);

				JsonData j = new JsonData ();
				j.SetJsonType (JsonType.Object);
				HeroSkillIcon ifrom = from.GetComponent<HeroSkillIcon> ();
				HeroSkillIcon ito = to.GetComponent<HeroSkillIcon> ();
				// An index stays -1 when its icon has no slot, and then no entry is written for
				// that icon. Each icon's skill id goes under its own current slot index. For
				// example, from in slot 0 and to in slot 2 sends "0" with from's id and "2" with
				// to's id.
				int idxFrom = -1;
				int idxTo = -1;
				JsonData jInfoFrom = new JsonData ();
				jInfoFrom.SetJsonType (JsonType.Object);
				jInfoFrom ["skillid"] = ifrom.UserSkill.skillid;
				JsonData jInfoTo = new JsonData ();
				jInfoTo.SetJsonType (JsonType.Object);
				jInfoTo ["skillid"] = ito.UserSkill.skillid;
				if (from.curTarget != null) {
						idxFrom = from.curTarget.index;
				}
				if (to.curTarget != null) {
						idxTo = to.curTarget.index;
				}
				if (idxFrom != -1) {
						j [idxFrom.ToString ()] = jInfoFrom;	//把第idxFrom个技能的id赋给JsonData类的j[data]
				}
				if (idxTo != -1) {
						j [idxTo.ToString ()] = jInfoTo;
				}
				SocketController.api ("Skill.ChangeSkill", j, delegate(JsonData data) {
						Common.SoundManager.I.PlayKeySound2D (audioSkillEquip);
						Transform newEffTran = from.gameObject.GetComponent<Transform> ();
						ObjectPoolManager.Spawn (preEffSkill [2], newEffTran, 2.0f);
						UpdateUI ();
				}, true);
		}


		private void OnRemoveSkillIcon (FollowObjRes res)
		{
				if (res.tag != 2) {
						return;
				}
				WeakTip.NextStep ("XXOOa",false);

				JsonData j = new JsonData ();
				j.SetJsonType (JsonType.Object);
				JsonData jInfo = new JsonData ();
				jInfo.SetJsonType (JsonType.Object);
				jInfo ["remove"] = 1;
				// Only the slot this icon currently occupies is cleared.
				j [res.curTarget.index.ToString ()] = jInfo;
				SocketController.api ("Skill.ChangeSkill", j, delegate(JsonData data) {
						UpdateUI ();
				}, true);
		}	


		//重置技能点
		public void OnClickResetSkillPoint ()
		{
				TipDialogVo vo;

				vo = new TipDialogVo ();
				vo.title = Language.Get (12040, null, '#');
				// The cost is read once, before the dialog opens, and the confirm handler compares
				// the user's spar with it. If spar is short, text 12042 is shown and no request is
				// sent. When the config value is missing, the cost defaults to 0.
				int cost = DataPort.gameConfig.GetIntValue (GameConfigName.SKILL_RESET, 0);
				vo.content = Language.Get (12041, new string[] { cost.ToString () }, '#');
				vo.isAnswer = true;
				vo.onEnter = delegate {
						if (DataPort.user.GetUser ().spar >= cost) {
								JsonData j = new JsonData ();
								SocketController.api ("Skill.ResetSkillNum", j, delegate(JsonData data) {
										UpdateUI ();
								}, true);
						} else {
								DataPort.tip.ViewSys (Language.Get (12042, null, '#'), false);
						}
				};
				DataPort.tip.ViewDialog (vo);

		}

		//增加技能点购买次数
		public void OnClickAddSkillStudyPoint ()
		{
				TipDialogVo vo;
				int vipLv = DataPort.BaseInit.skillVip;
				// Below the configured VIP level, the dialog offers a jump to the VIP view
				// instead. A purchase is offered only at that VIP level or above, and only when
				// skillCount is zero or less.
				if (DataPort.vip.VipLv () < vipLv) {
						vo = new TipDialogVo ();
						vo.title = Language.Get (12043, null, '#');
						vo.enterBtnName = Language.Get (12044, null, '#');
						vo.content = Language.Get (12045, new string[] { vipLv.ToString () }, '#');
						vo.isAnswer = true;
						vo.onEnter = delegate {
								UIViewSwitcher.LoadToState (UIController.instance.canvasFront.transform, "VIP", ViewState.Show);

						};
						DataPort.tip.ViewDialog (vo);
			
				} else if (DataPort.user.GetUser ().skillCount <= 0) {
						int buytime = DataPort.user.GetUser ().buySkillTime;				
						// The price is indexed by the number of purchases already made and capped
						// at the last entry. With a 4-entry table, buytime 2 costs entry 2, while
						// buytime 3 or more costs entry 3.
						int cost = (buytime + 1) >= GameConfig.SKILL_BUY_COST.Length  ? GameConfig.SKILL_BUY_COST [GameConfig.SKILL_BUY_COST.Length - 1] : GameConfig.SKILL_BUY_COST [buytime];
						vo = new TipDialogVo ();
						vo.isAnswer = true;
						vo.title = Language.Get (12043, null, '#');
						vo.enterBtnName = Language.Get (12046, null, '#');
						vo.content = Language.Get (12047, new string[] { cost.ToString () }, '#');
						vo.onEnter = delegate {

								JsonData j = new JsonData ();
				
								SocketController.api ("Skill.BuyNum", j, delegate(JsonData data) {

								}, true);          
				
						};
						DataPort.tip.ViewDialog (vo);		
				}
		}

		void OnDestroy ()
		{
				// Destroys every cached cell's GameObject, then clears the singleton.
				if (heroSkillCellMainRoles!=null ) {
						foreach(var cell in heroSkillCellMainRoles){
							if (cell != null)
								Destroy(cell.gameObject);
						}
				}	
				Instance = null;
		}
		protected void OnBeforeHide ()
		{
		}
        
        
	}
