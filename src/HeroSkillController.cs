/*
 * Shows a pet's skills in a TableView and, for role pets, fills the equipped-skill slots with
 * icons. UpdateUI copies data.Skills into dataList, which the table delegates set up in Awake read
 * for row count, cell kind and cell content. Learn, upgrade and unequip actions send socket
 * requests, and their callbacks re-read data.Skills, reload the table and spawn effects. While the
 * object is enabled, a repeating invoke refreshes the skill-point label once per second.
 */
using LitJson;
using UnityEngine;
using Common;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class HeroSkillController : UIViewController<User_pet> {

	// UNITY FACE START [12]
	#region ENGINE

	[SerializeField]
	RectTransform content;

	[SerializeField]
	GameObject skillEquipedPanel;

	[SerializeField]
	// 从服务器返回的技能列表
	List<User_skill> dataList;

	[SerializeField]
	TableView tbView;

	[SerializeField]
	RectTransform prefabSuperCell;

	[SerializeField]
	RectTransform prefabCell;

	[SerializeField]
	RectTransform prefabSkillIcon;

	[SerializeField]
	GameObject[] preEffSkill;

	[SerializeField]
	private FollowObjTarget[] transEquipedSkill;

	[SerializeField]
	AudioClip audioSkillEquip;

	[SerializeField]
	AudioClip audioUpgradeAndStudy;

	[SerializeField]
	Text txtSkillLeastInfo;

	[SerializeField]
	GameObject skillAdd;

	#endregion
	// UNITY FACE END

	protected override void Awake()
	{
		base.Awake();

		// The delegates read dataList when they are called, so UpdateUI must assign it before the
		// table reloads. Every row is 164 units tall, whatever the skill.
		tbView.delegateNumberOfCells = t => dataList.Count;
		tbView.delegateSizeOfIndex = (t, i) => {
			User_skill userSkill = dataList[i];
			return 164;
		};
		// Skills whose BSkill.type is 3 get their own "SUPER" identifier and prefab, so a reused
		// cell only replaces a cell with the same layout.
		tbView.delegateIdentifierOfIndex = (t, i) => dataList[i].BSkill.type == 3 ? "SUPER" : "NORMAL";
		tbView.delegateTransformOfIndex = (t, i) => {
			RectTransform rt = t.DequeueReusabelCell(i);
			HeroSkillCell sc = null;
			// Learn and upgrade handlers are attached only when a cell is first created. A
			// dequeued cell keeps its handlers and only gets new pet and skill data.
			if(rt == null) {
				rt = dataList[i].BSkill.type == 3 ? Instantiate(prefabSuperCell) : Instantiate(prefabCell);
				sc = rt.GetComponent<HeroSkillCell>();
				sc.onUpgrade = OnUpgradeSkill;
				sc.onLearn = OnLearnSkill;
			} else {
				sc = rt.GetComponent<HeroSkillCell>();
			}
			sc.userPet = data;
			sc.Data = dataList[i];

			return rt;
		};

        // moveSkillView is hooked only if WeakTip's current step, checked once in Awake, matches
        // one of these two names.
        if(WeakTip.instances && WeakTip.instances.stepGet != null)
        {
            if (WeakTip.instances.stepGet.name.Equals("点击技能按钮") || WeakTip.instances.stepGet.name.Equals("teachSkill"))
            {
                tbView.MoveCB += moveSkillView;
            }
        }
	}

	// 指引中移动SV
	void moveSkillView(Transform _transform)
	{
		// When the moved transform reaches local y 430, it is clamped there. Then the handler
		// unsubscribes itself, scrolling stops, the table is disabled and WeakTip advances. For
		// example, y 437 becomes 430.
		if (_transform.localPosition.y >= 430.0f)
		{
			tbView.MoveCB -= moveSkillView;
			tbView.StopMovement();
			Vector3 pos = _transform.localPosition;
			_transform.localPosition = new Vector3(pos.x, 430.0f, pos.z);
			tbView.enabled = false;
			WeakTip.NextStep("dskillEnd");
		}
	}

	protected override void OnBeforeShow() {}

	// 需求更改 技能系统需要统一改动 数据先使用旧格式 整理后以新格式请求全部数据
	public void SetData(User_pet _userPet, bool isShow){
		// Hiding returns before Data is assigned, so the previous pet's data stays until the view
		// is shown again.
		gameObject.SetActive(isShow);
		if(!isShow)
			return;
		WeakTip.NextStep("clickSkillPanel");
		Data = _userPet;
	}

	protected override void OnAfterShow() {}

	void OnEnable() {
		// The IsInvoking check stops a second repeating call from stacking. The first tick at 0
		// seconds refreshes the label at once.
		if(!IsInvoking("UpdateSkillTime"))
			InvokeRepeating("UpdateSkillTime", 0.0f, 1.0f);
	}

	void OnDisable() {
		if(IsInvoking("UpdateSkillTime")) {
			CancelInvoke("UpdateSkillTime");
		}
	}

	// 每秒显示点数和计时
	public void UpdateSkillTime() {
		UpdateUISkillPoint();
	}

	// 刷新处理列表学习技能选项
	private void HandlerListOpenSkills(List<User_skill> data) {
		dataList = data;
	}

	public override void UpdateUI() {
		HandlerListOpenSkills(data.Skills);
		if(data.IsRole()) {
			if (skillEquipedPanel != null)
			{
				skillEquipedPanel.SetActive(true);
			}
			// The top inset is 226 when the equipped panel is visible and 7 when it is hidden.
			content.SetTop(226);
			// 有装备技能 显示装备列表
			foreach(User_skill i in dataList) {
				// equip is a 1-based slot number: equip 1 uses transEquipedSkill[0]. Type 3 skills
				// never get a slot icon. An icon already under the slot is reused and only rebound
				// to the new skill.
				if(i.equip > 0) {
					if (i.BSkill.type == 3)
					{
						continue;
					}
					FollowObjTarget transSkill = transEquipedSkill[i.equip - 1];
					HeroSkillIcon res = transSkill.GetComponentInChildren<HeroSkillIcon>();
					if(res == null) {
						res = Instantiate(prefabSkillIcon).GetComponent<HeroSkillIcon>();
						Transform resTrans = res.transform;
						resTrans.parent = transSkill.transform;
						resTrans.localPosition = Vector3.zero;
						resTrans.localScale = Vector3.one;
						res.GetComponent<FollowObjRes>().SetTarget(transSkill, false);
					}
					res.UserSkill = i;
					res.HideBackground(true);
				}
			}
		} else {
			skillEquipedPanel.SetActive(false);
			content.SetTop(7);
		}
		// In teach mode, FollowObjTarget is turned off on the first two slots, so at least two
		// slots must exist.
		if(TeachStepManage.IsTeach()) {
			for(int i = 0; i < 2; i++) {
				transEquipedSkill[i].GetComponent<FollowObjTarget>().enabled = false;
			}
		}

		UpdateUISkillPoint();

		tbView.ReloadData(-1, false);
	}

	// 技能学习点击
	void OnLearnSkill(HeroSkillCell sc, Vector3 skillPosition) {
		JsonData json = new JsonData();
		json.SetJsonType(JsonType.Object);
		// Learning is keyed by the base skill's sort, while upgrading sends pid and skillid.
		json["sort"] = sc.Data.BSkill.sort;
		SocketController.api(SocketController.API.Skill_UnlockRoleSkill, json, (j)=>{
			// Index 1 of preEffSkill is the learn effect and index 0 the upgrade effect. Each is
			// parented under this view, placed at the clicked cell's world position and given a
			// 3-second ObjectDestroyInPool.
			GameObject learnSkillEffect = ObjectPoolManager.Spawn(preEffSkill[1]);
			Transform effTransform = learnSkillEffect.transform;
			effTransform.parent = transform;
			effTransform.position = skillPosition;
			effTransform.localScale = Vector3.one;
			learnSkillEffect.AddComponent<ObjectDestroyInPool>().delayTime = 3.0f;
			// The callback ignores the response j and re-reads data.Skills. The list therefore
			// shows whatever data holds when the reply arrives.
			User_pet p = data;
			HandlerListOpenSkills(p.Skills);
			tbView.ReloadData(-2, false);
			SoundManager.I.PlayKeySound2D(audioUpgradeAndStudy);
			WeakTip.NextStep("TskillEnd");
		}, true);
	}

	// 技能升级点击
	void OnUpgradeSkill(HeroSkillCell sc, Vector3 position) {
		WeakTip.NextStep("XXOOa");
		tbView.enabled = true;

		JsonData json = new JsonData();
		json.SetJsonType(JsonType.Object);
		json["pid"] = sc.Data.pid;
		json["skillid"] = sc.Data.skillid;
		SocketController.api(SocketController.API.Skill_UpdateSkillLv, json, (j)=>{
			GameObject upgradeSkillEffect = ObjectPoolManager.Spawn(preEffSkill[0]);
			Transform effTransform = upgradeSkillEffect.transform;
			effTransform.parent = transform;
			effTransform.position = position;
			upgradeSkillEffect.AddComponent<ObjectDestroyInPool>().delayTime = 3.0f;

            var p = data;
            HandlerListOpenSkills(p.Skills);
            tbView.ReloadData(-2, false);

            UpdateUISkillPoint();
            SoundManager.I.PlayKeySound2D(audioUpgradeAndStudy);
			if(HeroPetProperty.instance!=null)
				HeroPetProperty.instance.UpdateUIData();
		}, true);
	}

	// 技能卸载
	public void OnClickResetEquipedSkill() {
		WeakTip.NextStep("XXOOa");
		tbView.enabled = true;

		JsonData json = new JsonData();
		json.SetJsonType(JsonType.Object);
		// Adds one {"remove":1} entry per occupied slot, keyed by the slot's index string. If no
		// slot is occupied, an empty object is sent.
		for(int i = 0; i < transEquipedSkill.Length; i++) {
			if(transEquipedSkill[i].curRes != null) {
				JsonData j = new JsonData();
				j.SetJsonType(JsonType.Object);
				j["remove"] = 1;
				json[transEquipedSkill[i].index.ToString()] = j;
			}
		}
		SocketController.api(SocketController.API.Skill_ChangeSkill, json, (j)=>{
			HandlerListOpenSkills(data.Skills);
			for(int i = 0; i < transEquipedSkill.Length; i++) {
				FollowObjTarget target = transEquipedSkill[i];
				// On success, each slot's icon is passed to SetTarget with true and then
				// destroyed.
				if(target.curRes != null) {
					target.curRes.SetTarget(target, true);
					Destroy(target.curRes.gameObject);
				}
			}
			tbView.ReloadData(-2, false);
		}, true);
	}
    private void UpdateUISkillPoint()
    {
        // The add button appears only when skillCount is exactly 0.
        skillAdd.SetActive((DataPort.user.GetUser().skillCount == 0) ? (true) : (false));
        txtSkillLeastInfo.text = FormatSkillPoint();
    }

    /// <summary>
    /// 格式化显示技能点 (xx:xx) 读秒
    /// </summary>
    /// <returns></returns>
    private string FormatSkillPoint()
    {
        int skillPoint = DataPort.user.GetUser().skillCount;
        string color = skillPoint > 0 ? "F37500FF" : "F37500FF";
        Base_vip b = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
        // ttl is the number of seconds left until skillCountET, and a negative value is clamped to
        // 0. For example, skillCountET 1000 with server time 1060 gives -60, which is shown as 0.
        int ttl = DataPort.user.GetUser().skillCountET - Singleton.Instance.curServerTime;

        // Text 13019 replaces the countdown when points are at or above maxHeroSkill or
        // skillCountET is 0.
        return Language.Get(13018) + "<color=#" + color + ">" + skillPoint + "</color> (" + ((skillPoint >= DataPort.BaseInit.maxHeroSkill || DataPort.user.GetUser().skillCountET == 0) ? Language.Get(13019) : Func.dateFormat("xx:xx", ttl >= 0 ? ttl : 0)) + ")";
    }

    public void OnClickAddSkillStudyPoint()
    {
        TipBuySkillDialogVo vipVo = new TipBuySkillDialogVo();
        vipVo.OnClickBuySkill = () =>
        {
            // The buy request is sent only when no points remain. Otherwise the buy click does
            // nothing.
            if(DataPort.user.GetUser().skillCount <= 0)
            {
                JsonData jd = new JsonData();
                SocketController.api(SocketController.API.Skill_BuyNum, jd, (j) =>
                {
                    UpdateUISkillPoint();
                    if (HeroPetProperty.instance != null)
                        HeroPetProperty.instance.UpdateUIData();
                }, true);
            }
        };
        vipVo.OnClickVIP = () =>
        {
            MainController.OpenUI("VIP");
        };
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipBuySkillDialog", ViewState.Show, vipVo);
    }

    void OnDestroy() {
		// Removes the scroll handler in case moveSkillView never unsubscribed itself. Removing a
		// delegate that is not attached has no effect in C#.
		tbView.MoveCB -= moveSkillView;
	}
}
