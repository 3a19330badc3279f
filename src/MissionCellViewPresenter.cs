/*
 * Presents one mission row for either a main/branch mission (UserMission) or a daily mission
 * (UserMissionDaily); assigning either property rebuilds the row. The setter picks the background,
 * rebuilds award icons, chooses the red or yellow button from status and progress, applies the
 * level limit and finished mark, and fills in description and progress text. The constants label
 * c_id values, and getInfo uses a few of them to choose the number that replaces '#' in the
 * description. Clicks either jump to a main mission or go to delegateOnSelected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MissionCellViewPresenter : MonoBehaviour 
{

	/// <summary>
	/// Condition codes matched against BaseMission.c_id; only Mission_LeadLv, Mission_HeroQuality,
	/// Mission_EquipQuality, Mission_PKRank and Mission_Talk change behaviour in this class.
	/// </summary>
	public const int Mission_Copy = 1;//每日副本
	public const int Mission_LeadLv = 2;//主角提升
	public const int Mission_HeroQuality = 3;//提升英雄品质
	public const int Mission_EquipQuality = 4;//锻造装备品质
	public const int Mission_HeroGrow = 5;//提升英雄成长
	public const int Mission_PKRank = 6;//PK排行
	public const int Mission_Friend = 7;//添加好友
	public const int Mission_AddUpSign = 8;//累计签到
	public const int Mission_AddUpSkill = 9;//累计学习技能
	public const int Mission_AddUpEquip = 10;//累计强化装备
	public const int Mission_AddUpPk = 11;//累计斗魂场胜利
	public const int Mission_AddUpRaids = 12;//累计扫荡
	public const int Mission_AddUpCopy = 13;//累计通关城镇副本
	public const int Mission_Talk = 18;//主角对话
	public const int Mission_ChangeName = 19;//修改角色名
	public const int Mission__EquipSkill = 20;//学习战技
	public const int Mission_LearnSkill = 21;//学习技能书
	public const int Mission_EquipRune = 22;//装备符文
	public const int Mission_StarBox = 23;//激活星盘功能
	public const int Mission_CompositeHero = 24;//合成突破
	public const int Mission_God = 25;//参与公会掠夺
	public const int Mission_HatchEgg = 33;//孵化神蛋

	public const int Mission_TenCopy = 101;//每日十连抽
	public const int Mission_Elite = 102;//精英副本
	public const int Mission_UpSkillLv = 103;//强化技能
	public const int Mission_UpEquipLv = 104;//强化装备
	public const int Mission_PK = 105;//斗魂竞技
	public const int Mission_Crop = 106;//每日免费收取资源  
	public const int Mission_Wish = 107;//达成许愿
	public const int Mission_Roke = 108;//除魔
	public const int Mission_PumpEquip = 109;//强化罐重铸
	public const int Mission_DotGold = 110;//点化
	public const int Mission_AddAction = 111;//使用活力值
	public const int Mission_MonthCard = 112;//领取月卡
	public const int Mission_TopCard = 113;//领取至尊卡

	/// <summary>
	/// Codes from 1000 up appear here only as empty cases in getInfo's switch.
	/// </summary>
	public const int Title_FightRank = 1000;//战力排行
	public const int Title_LadderRank = 1001;//天梯排行
	public const int Title_Vip = 1002;//VIP达到X级
	public const int Title_EquipLvUp = 1003;//装备耐久等级
	public const int Title_EquipRank = 1004;//装备实战排行
	public const int Title_Pet = 1005;//领取神点石/领取神符文

	public delegate void OnSelected(MissionCellViewPresenter c);

	/// <summary>
	/// Invoked by OnClick for every click that is not a main-mission jump; cleared in OnDestroy.
	/// </summary>
	public OnSelected delegateOnSelected;

	/// <summary>
	/// Holds btn_r or btn_y, whichever the last data assignment selected.
	/// </summary>
	private GameObject btn;

	public GameObject btn_y;

	public GameObject btn_r;

	public GameObject btn_getBack;

	public GameObject finish;

	public GameObject limitP;


	public Image titleBg;

	public Text info;

	public Text progress;

	public Transform awardParent;

	public RectTransform awardCell;

	[SerializeField]
	private GameObject bgNormal;

	[SerializeField]
	private GameObject bgMain;

	[HideInInspector]
	public int index;

	private string[] awards;

	private User_mission uMission;

	public User_mission UserMission
	{
		get
		{
			return uMission;
		}
		set
		{
			uMission = value;
			
			if(uMission != null)
			{		
				// isMain 1 shows the main-mission background, any other value the normal one.
				bool ismain = uMission.BaseMission.isMain == 1? true:false;
				bgMain.gameObject.SetActive(ismain);
				bgNormal.gameObject.SetActive(!ismain);
				
				// Unity defers Destroy to the end of the frame, so walking the children by index
				// still reaches each of them.
				for (int i = 0; i < awardParent.childCount; i++)
				{
					Destroy(awardParent.GetChild(i).gameObject);
				}
				
				// Experience and gold get their own icons ahead of the item awards, and only when
				// non-zero.
				if(uMission.BaseMission.award_exp != 0)
				{
					RectTransform tr = Instantiate(awardCell);
					
					tr.GetComponent<MissionAwardCellViewPresenter>().init("exp:"+uMission.BaseMission.award_exp, awardParent);
				}
				if(uMission.BaseMission.award_gold != 0)
				{
					RectTransform tr = Instantiate(awardCell);
					
					tr.GetComponent<MissionAwardCellViewPresenter>().init("gold:"+uMission.BaseMission.award_gold, awardParent);
				}				

				awards = Func.GetAwardSubEquipList(uMission.BaseMission.award).ToArray();
				for (int i = 0, len = awards.Length; i < len; i++)
				{
					RectTransform tr = Instantiate(awardCell);

					tr.GetComponent<MissionAwardCellViewPresenter>().init(awards[i], awardParent);
				}
				
				finish.SetActive(false);
				btn_r.SetActive(false);
				btn_y.SetActive(false);
				btn_getBack.gameObject.SetActive(false);

				// The red button is used while status is 0, progress is below c_num, or the
				// mission is a talk mission; otherwise the yellow one.
				if(uMission.status == 0 || uMission.progress < uMission.BaseMission.c_num || uMission.BaseMission.c_id == Mission_Talk)
				{				
					btn = btn_r;
				}else{
					btn = btn_y;						
				}

				//等级限制
				if(DataPort.user.data.lv < uMission.BaseMission.lv)
				{
					btn.SetActive(false); 
					limitP.gameObject.SetActive(true);
					// Below the required level the button is hidden and limitP shows the level
					// needed.
					limitP.transform.FindChild("limit").GetComponent<Text>().text = Language.Get(11031)+"\n"+Language.Get(11032, new string[]{ uMission.BaseMission.lv.ToString() });
				}else{
					btn.SetActive(true);
					limitP.gameObject.SetActive(false);
				}				
				// A status above 1 swaps the button for the finished mark; limitP stays as the
				// level check left it.
				if(uMission.status > 1)
				{
					btn.SetActive(false);
					finish.SetActive(true);
				}

				string _info = uMission.BaseMission.info;
				if(_info != null)
				{
					// Only the first '#' is replaced: with getInfo returning 20, "Reach level #"
					// reads "Reach level 20".
					int index = uMission.BaseMission.info.IndexOf("#");

					if(index != -1)
					{
						string s1 = _info.Substring(0,index);

						string s2 = _info.Substring(index+1,_info.Length-index-1);

						_info = s1 + getInfo(uMission.BaseMission) + s2;
					}
					info.text = _info;
				}else{
					info.text = string.Empty;
				}

				// Talk missions always show 0 as their progress.
				progress.text = Language.Get(11009)+ (uMission.BaseMission.c_id == Mission_Talk ? 0:uMission.progress) + "/" + uMission.BaseMission.c_num;
			}			
		}
	}

	private User_mission_daily uMissionDaily;

	public User_mission_daily UserMissionDaily
	{
		get
		{
			return uMissionDaily;
		}
		set
		{
			uMissionDaily = value;
	
			if(uMissionDaily != null)
			{
				bgMain.gameObject.SetActive(false);
				bgNormal.gameObject.SetActive(true);
				
				for (int i = 0; i < awardParent.childCount; i++)
				{
					Destroy(awardParent.GetChild(i).gameObject);
				}
				
				// Daily awards are split on commas as stored, without going through
				// Func.GetAwardSubEquipList as main missions do.
				awards = uMissionDaily.BaseMissionDaily.award.ToArray(',');
				for (int i = 0, len = awards.Length; i < len; i++)
				{
					RectTransform tr = Instantiate(awardCell);

					tr.GetComponent<MissionAwardCellViewPresenter>().init(awards[i], awardParent);
				}
				
				btn_r.SetActive(false);
				btn_y.SetActive(false);
				btn_getBack.gameObject.SetActive(false);

				// Same red/yellow rule against num; daily rows have no level limit.
				if(uMissionDaily.status == 0 || uMissionDaily.progress < uMissionDaily.BaseMissionDaily.num)
				{				
					btn = btn_r;
				}else{
					btn = btn_y;				
				}

				finish.SetActive(false);
				btn.SetActive(true);
				limitP.gameObject.SetActive(false);

				// Status 1 keeps the button; any status other than 0 or 1 shows the finished mark
				// instead.
				if (uMissionDaily.status != 0) {
					//领取了
					if (uMissionDaily.status != 1) {
						btn.SetActive(false);
						finish.SetActive(true);
					}
				}
				info.text = uMissionDaily.BaseMissionDaily.info;
				progress.text = Language.Get(11009)+ uMissionDaily.progress + "/" + uMissionDaily.BaseMissionDaily.num;
			}
		}
	}
	
    private void OnDestroy()
    {
        delegateOnSelected = null;
        this.uMissionDaily = null;
        this.uMission = null;
    }

	public void OnClick()
	{
		WeakTip.onClickBtnNext (this.gameObject, "MissionGoTo");

		// Main missions at status 1 with a non-zero npcEnd jump straight to that mission; every
		// other click goes to delegateOnSelected.
		if (UserMission != null && UserMission.BaseMission.isMain == 1 && UserMission.status == 1 && UserMission.BaseMission.npcEnd != 0) {
			MissionListController.ToMainMission (UserMission);

			if (WeakTip.instances != null) {
				// If the current guide step targets a function that is not yet open, a system tip
				// is shown after the jump.
				if(WeakTip.instances.STEP_VO != null && WeakTip.instances.STEP_VO.jumpOpenFunc != -1 ) {
					if(!OpenFunc.IsOpen((BtnFuncCellType)WeakTip.instances.STEP_VO.jumpOpenFunc))
					{
						DataPort.tip.ViewSys(Language.Get(9));
					}
				}
			}
		} else {
			if (delegateOnSelected != null) {
				delegateOnSelected (this);
			}
		}
	}

	/// <summary>
	/// Returns the number put in place of '#': c_num by default, or a field read from the mission's
	/// JSON property string.
	/// </summary>
	private int getInfo(Base_mission mission)
	{
		JsonData property = null;

		if (mission.property != null && mission.property != string.Empty)
		{
			property = JsonMapper.ToObject(mission.property);
		}

		int valueR = mission.c_num;
		// Hero and equipment quality missions, and any mission with a null or empty property,
		// return c_num before the switch.
		if (mission.c_id == Mission_EquipQuality || mission.c_id == Mission_HeroQuality||property == null)
		{
			return valueR;
		}
		
		// Level missions use property.lv and PK rank missions property.pk; every other listed case
		// keeps c_num.
		switch (mission.c_id)
		{
		case Mission_Copy:
			break;
		case Mission_LeadLv:
			valueR = (int)property["lv"];
			break;
		case Mission_HeroQuality:
			valueR = (int)property["quality"];
			break;
		case Mission_EquipQuality:
			valueR = (int)property["quality"];
			break;
		case Mission_HeroGrow:
			break;
		case Mission_PKRank:
			valueR = (int)property["pk"];
			break;
		case Mission_Friend:
			break;
		case Mission_AddUpSign:
			break;
		case Mission_AddUpSkill:
			break;
		case Mission_AddUpEquip:
			break;
		case Mission_AddUpPk:
			break;
		case Mission_AddUpRaids:
			break;
		case Mission_AddUpCopy:
			break;
		case Mission_TenCopy:
			break;
		case Mission_Elite:
			break;
		case Mission_UpSkillLv:
			break;
		case Mission_UpEquipLv:
			break;
		case Mission_PK:
			break;
		case Mission_Crop:
			break;
		case Mission_Wish:
			break;
		case Mission_Roke:
			break;
		case Mission_PumpEquip:
			break;
		case Mission_DotGold:
			break;
		case Mission_AddAction:
			break;
		case Mission_MonthCard:
			break;
		case Mission_TopCard:
			break;
		case Title_FightRank:
			break;
		case Title_LadderRank:
			break;
		case Title_Vip:
			break;
		case Title_EquipLvUp:
			break;
		case Title_EquipRank:
			break;
		case Title_Pet:
			break;
		}

		return valueR;
	}
}
