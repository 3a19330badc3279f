/*
 * Runs a soul-infusion panel for one artifact. It restores the player's soul on a server-time
 * schedule, shows the artifact's soul level, progress and stat gains, and spends soul while the
 * infuse button is held. Awake wires the press handlers, calls Artifact.init and then starts a
 * once-per-second RevertSoul poll. SetData must run before a press, because the press handlers
 * read the artifact and the soul rows it loads. A press spends soul locally step by step through
 * RequestAddSoul, AddSoulRoutine and RequestRoutine, counting the steps in clickNum, and the
 * release sends that count in one Artifact.update_soul call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class SuperEquipSoul : MonoBehaviour
{
	[SerializeField] private UISliderController	uiSliderController;		// 靈魂進度
	[SerializeField] private SuperEquipGetSoul	superEquipGetSoul;		// 靈魂獲得介面
	[SerializeField] private Text						txtProperty1;			// 屬性1
	[SerializeField] private Text						txtProperty2;			// 屬性2
	[SerializeField] private Text						txtInfoLv;				// 圖鑑已注入的靈魂對應到的等級
	[SerializeField] private Text						txtNeedSoul;			// 升級需要靈魂數量
	[SerializeField] private Text						txtSoul;					// 靈魂資訊
	[SerializeField] private PointDownUp				pointDownUp;			// 長按事件
	[SerializeField] private GameObject				addEff;					// 注入特效
	
	private User_artifact							userArtifact;				// 寶物資訊
	private Base_vip								baseVip;						// vip 資訊
	private Base_artifact_soul					curBaseSoul;			// 靈魂表
	private Base_artifact_soul					nextBaseSoul;			// 靈魂表(下一階)
	private Base_artifact_soul					nextBaseSoulSp;			// 靈魂表(下一階加成)
	/// <summary>
	/// Set by delayAdd once the hold delay passes and cleared on release; RequestRoutine stops at
	/// its start when it is false.
	/// </summary>
	private bool									adding;						// 持續增加靈魂
	/// <summary>
	/// True once the 0.3-second hold delay has fired, which tells OnPointerUp that holding already
	/// spent soul, so no extra single step is taken.
	/// </summary>
	private bool									isDelayAdd;					// 是否延遲觸發
	private Property								nextAddProperty = new Property();		// 加成屬性
	/// <summary>
	/// Counts the steps spent locally since the last Artifact.update_soul call; SendApi sends the
	/// count and resets it to zero.
	/// </summary>
	private int										clickNum;					// 秏費靈魂次數
	/// <summary>
	/// Starts true and is false only while the button is pressed; RequestAddSoul ends the spending
	/// chain as soon as it sees true.
	/// </summary>
	private bool									isPointUp = true;			// 放開按鈕
	/// <summary>
	/// Set when a step levels the artifact up, so the next server reply refreshes formation fight
	/// values; that reply clears it.
	/// </summary>
	private bool									isUp;						// 升級
	private bool									isCanSoul = true;			// 是否能注入靈魂(此寶物是否有激活)
	/// <summary>
	/// Holds the amount the latest step spent, which AddSoulRoutine reads to animate from the value
	/// before the step.
	/// </summary>
	private int										curNeedSoul;			//當前注魂所需

	void Awake()
	{
		pointDownUp.onPointerDown	= OnPointerDown;
		pointDownUp.onPointerUp		= OnPointerUp;

		// Loaded here so RevertSoul and UpdateUserSoul have the soul cap and the per-step gain
		// before SetData reloads it.
		baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
		
		SocketController.api("Artifact.init", null, (data) =>
		{	
			// Below the cap, the next restore is scheduled one gainSoulSpeed step after the stored
			// soulTime before polling starts.
			if (DataPort.user.data.soul < baseVip.soulMax)
				DataPort.user.data.soulTime += DataPort.BaseInit.gainSoulSpeed;
			
			// Polls once per second and restores soul once the current server time reaches the
			// scheduled time.
			InvokeRepeating("RevertSoul", 0f, 1f);
		});
	}

	// 回復靈魂
	private void RevertSoul()
	{
		if(baseVip != null)
		{
			// soulTime of zero means no recovery is scheduled; a second the poll skips is caught
			// up on the next poll, while a time a whole step or more in the past restores nothing.
			if(DataPort.user.data.soul < baseVip.soulMax && DataPort.user.data.soulTime != 0 && DataPort.user.data.soulTime <= Singleton.Instance.curServerTime
				&& Singleton.Instance.curServerTime - DataPort.user.data.soulTime < DataPort.BaseInit.gainSoulSpeed)
			{
				// Moving soulTime forward one step schedules the next restore: with a step of 300
				// and a soulTime of 1000, a poll at server time 1005 restores and moves soulTime
				// to 1300.
				DataPort.user.data.soulTime += DataPort.BaseInit.gainSoulSpeed;
				
				DataPort.user.data.soul += baseVip.soulSP;				// vip 靈魂加成
				
				UpdateUserSoul();
			}
		}
	}


	// 設定資料
	public void SetData(User_artifact _user_artifact, bool isShow)
	{		
		// A null artifact hides the panel. A hidden call also returns before any row lookup, so
		// the fields keep the previous artifact's data.
		if (_user_artifact == null)
		{ 
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(isShow);

		if (!isShow) return;
		
		userArtifact 		= _user_artifact;

		Debug.Log(userArtifact.slv);

		baseVip 			= DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
		curBaseSoul			= DataPort.artifact.SelectFirstBaseSoul(userArtifact.aid, userArtifact.slv);		// 目前等級的靈魂資料
		// This is null at the highest level, which later selects the max-level text, the empty
		// need text and the max-level tip in RequestAddSoul.
		nextBaseSoul		= DataPort.artifact.SelectFirstBaseSoul(userArtifact.aid, userArtifact.slv + 1);	// 下一等級的靈魂資料
		
		// Looks up the next bonus-multiplier tier from the current level's sp; when it is null,
		// the text without an upcoming tier is shown.
		nextBaseSoulSp		= DataPort.artifact.SelectFirstBaseSoulSp(userArtifact.aid, curBaseSoul.sp);	// 下一等級的加成靈魂資料
		

		// 靈魂
		string				txtLv = string.Empty;
		
		if (nextBaseSoul != null)
		{
			if(nextBaseSoulSp != null)
			{
				txtLv = Language.Get(10012, new string[3]{userArtifact.slv.ToString(), curBaseSoul.sp.ToString(), nextBaseSoulSp.lv.ToString()}) + "<color=yellow>X" + nextBaseSoulSp.sp + " </color>)";
			}
			else
			{
				txtLv = Language.Get(10011, new string[2]{userArtifact.slv.ToString(), curBaseSoul.sp.ToString()});
			}
		}	
		else	txtLv = Language.Get(10010, new string[2]{userArtifact.slv.ToString(), curBaseSoul.sp.ToString()});	// 已達最高等級

		txtInfoLv.text = txtLv;

        // Index 0 holds role stats and index 1 holds hero stats for the current soul level; the
        // green gains from AddSoulProperty are appended after them.
        Property[] nextPropertys = DataPort.artifact.GetArtifactPropertySoul(userArtifact.aid, userArtifact.slv);

        Property nextPropertyRole = nextPropertys[0];
        Property nextPropertyHero = nextPropertys[1];

        if (nextBaseSoul != null)
        {
            // Rebuilt only when a next level exists; at max level the old value stays, but
            // AddSoulProperty returns empty before it reads it.
            nextAddProperty = new Property();
            if(nextBaseSoul.property_role != null && !nextBaseSoul.property_role.Equals(string.Empty))
                nextAddProperty.InitValueFromJson(nextBaseSoul.property_role, string.Empty, false, false);
            else nextAddProperty.InitValueFromJson(nextBaseSoul.property_pet, string.Empty, false, false);
        }


        txtProperty1.text	= Language.Get(10014) + " " + Property.GetFieldName(PropertyField.Hp)       + ":" + nextPropertyRole.hp.ToString("N0")       + AddSoulProperty(PropertyField.Hp,        1, nextBaseSoul) + "\n"
							+ Language.Get(10014) + " " + Property.GetFieldName(PropertyField.Attack) + ":" + nextPropertyRole.attack.ToString("N0") + AddSoulProperty(PropertyField.Attack,    1, nextBaseSoul) + "\n"
							+ Language.Get(10014) + " " + Property.GetFieldName(PropertyField.PDef)   + ":" + nextPropertyRole.pDef.ToString("N0")   + AddSoulProperty(PropertyField.PDef,      1, nextBaseSoul) + "\n"
							+ Language.Get(10014) + " " + Property.GetFieldName(PropertyField.MDef)   + ":" + nextPropertyRole.mDef.ToString("N0")   + AddSoulProperty(PropertyField.MDef,      1, nextBaseSoul);
		
		txtProperty2.text	= Language.Get(10015) + " " + Property.GetFieldName(PropertyField.Hp)       + ":" + nextPropertyHero.hp.ToString("N0")       + AddSoulProperty(PropertyField.Hp,       0, nextBaseSoul) + "\n"
							+ Language.Get(10015) + " " + Property.GetFieldName(PropertyField.Attack) + ":" + nextPropertyHero.attack.ToString("N0") + AddSoulProperty(PropertyField.Attack,   0, nextBaseSoul) + "\n"
							+ Language.Get(10015) + " " + Property.GetFieldName(PropertyField.PDef)   + ":" + nextPropertyHero.pDef.ToString("N0")   + AddSoulProperty(PropertyField.PDef,     0, nextBaseSoul) + "\n"
							+ Language.Get(10015) + " " + Property.GetFieldName(PropertyField.MDef)   + ":" + nextPropertyHero.mDef.ToString("N0")   + AddSoulProperty(PropertyField.MDef,     0, nextBaseSoul);

		txtNeedSoul.text	= nextBaseSoul == null ? string.Empty : (userArtifact.soul + "/" + curBaseSoul.soul);
		
		// The progress ratio is clamped to 1, so 150 of the 100 needed fills the bar fully.
		float			f	= (float)userArtifact.soul / (float)curBaseSoul.soul;

		f = f > 1 ? 1 : f;
				
		uiSliderController.fillAmount	= f;
		
		UpdateUserSoul();
	}

	// 更新靈魂數值
	public void UpdateUserSoul()
	{
		txtSoul.text = Language.Get(10013) + DataPort.user.data.soul.ToString("N0") + "/" + baseVip.soulMax.ToString("N0");

		// The infuse effect is shown or hidden by whatever IsCheckSoulSave reports.
		addEff.gameObject.SetActive(DataPort.artifact.IsCheckSoulSave());
	}

	// 可增加的靈魂
	private string AddSoulProperty(PropertyField _propertyT, int _type, Base_artifact_soul base_artifact_soul = null)
	{ 
		string		value = string.Empty;
		
		if (base_artifact_soul == null)	return string.Empty;
		
		if (_type == 1)
		{
			if (base_artifact_soul.property_role == null || base_artifact_soul.property_role.Equals(string.Empty)) return string.Empty;
		}
		
		if (_type == 0)
		{
			if (base_artifact_soul.property_pet == null || base_artifact_soul.property_pet.Equals(string.Empty)) return string.Empty;
		}

		switch(_propertyT)
		{
			case PropertyField.Hp:		if (nextAddProperty.hp <= 0) return string.Empty;		value = (nextAddProperty.hp * base_artifact_soul.sp).ToString("N0");		break;
			case PropertyField.Attack:	if (nextAddProperty.attack <= 0) return string.Empty;	value = (nextAddProperty.attack * base_artifact_soul.sp).ToString("N0");	break;
			case PropertyField.PDef:	if (nextAddProperty.pDef <= 0) return string.Empty;		value = (nextAddProperty.pDef * base_artifact_soul.sp).ToString("N0");		break;
			case PropertyField.MDef:	if (nextAddProperty.mDef <= 0) return string.Empty;		value = (nextAddProperty.mDef * base_artifact_soul.sp).ToString("N0");		break;
		}
		
		value = "<color=green>+" + value + "</color>";

		return value;
	}

	// 打開靈魂獲得視窗
	public void OnClickAdd()
	{
		superEquipGetSoul.SetData();
	}

	// 按下
	private void OnPointerDown()
	{
		// Needs at least 8 from GetActivityNum. When below, the tip shows, isPointUp stays true,
		// and OnPointerUp returns at once because isCanSoul is false.
		isCanSoul = DataPort.artifact.GetActivityNum(userArtifact.aid) >= 8;		// 寶物激活條件

		if (!isCanSoul)
		{
			DataPort.tip.ViewSys(Language.Get(10016), false);
			return;
		}
		
		// A hold lasting 0.3 seconds switches to repeated spending; releasing earlier cancels this
		// and takes a single step instead.
		Invoke("delayAdd", 0.3f);
		
		isPointUp = false;
	}

	// 放開
	private void OnPointerUp()
	{
		if (!isCanSoul)			return;
		
		// A short tap spends one step here, before isPointUp is set, so RequestAddSoul still
		// accepts it.
		if (!isDelayAdd)		RequestAddSoul();
		
		CancelInvoke("delayAdd");
		
		isPointUp	= true;
		adding		= false;
		isDelayAdd	= false;
		
		SendApi();
	}

	private void SendApi()
	{
		// Nothing is sent when no step was taken, for example a tap with no soul left or at max
		// level.
		if (clickNum <= 0) return;

        JsonData data = new JsonData();
		data["aid"]		= userArtifact.aid;
		data["number"]	= clickNum;
		clickNum		= 0;

		int						soulLv	= userArtifact.slv;
		
		SocketController.api("Artifact.update_soul", data, (get) =>
		{
            // The sent count was cleared when the request was built, so steps taken before the
            // reply arrives are kept for the next request.

			if (isUp)
			{
				if (SuperEquipController.instance.isUpdatePetFight == false)
					SuperEquipController.instance.isUpdatePetFight = true;
				
				DataPort.pet.UpdateFormationFight();
			
				isUp = false;
			}
			
			// After the reply, the restore schedule moves one step forward when soul is below the
			// cap.
			if (DataPort.user.data.soul < baseVip.soulMax)
				DataPort.user.data.soulTime += DataPort.BaseInit.gainSoulSpeed;
		});
	}

	private void delayAdd()
	{
		adding		= true;
		isDelayAdd	= true;
		
		// The first repeated step comes after RequestRoutine's 0.2-second wait.
		StartCoroutine(RequestRoutine());
	}

	private IEnumerator RequestRoutine()
	{
		if (!adding) yield break;
		
		yield return new WaitForSeconds(0.2f);
		
		RequestAddSoul();
	}
	private void RequestAddSoul()
	{
		// Each check ends the chain: no soul left, max level, or the button released. A step is
		// counted only once all three pass.
		if (0 >= DataPort.user.data.soul) 
		{
			DataPort.tip.ViewSys(Language.Get(10017), false);	// 已無靈魂可用
			return;
		}

		if (nextBaseSoul == null) 
		{
			DataPort.tip.ViewSys(Language.Get(10018), false);	// 已達最高等級
			return;
		}
		
		if (isPointUp) 
		{
			return;
		}

		clickNum++;
		
		// 判断注魂点是否够升级
		curNeedSoul = DataPort.user.data.soul>curBaseSoul.cost?curBaseSoul.cost:DataPort.user.data.soul;
		
		DataPort.user.data.soul -= curNeedSoul;				// 秏費靈魂
		userArtifact.soul += curNeedSoul;
		
		// Overflow carries into the next level: 90 of 100 plus 20 spent levels up and leaves 10.
		if (userArtifact.soul >= curBaseSoul.soul)
		{
			userArtifact.slv++;
			userArtifact.soul -= curBaseSoul.soul;
			
			// Saved before SetData swaps curBaseSoul to the new level, so the two sp values can be
			// compared to pick the level-up notice.
			float		curSp = curBaseSoul.sp;		// 舊階SP

			SetData(userArtifact, true);

			if (curSp < curBaseSoul.sp)
			{
				if (SuperEquipController.instance != null)
					SuperEquipController.instance.SuperEquipSoulUpSp(curBaseSoul.sp.ToString());
			}
			else
			{
				if (SuperEquipController.instance != null)
					SuperEquipController.instance.SuperEquipSoulUp();
			}
				
			isUp = true;
			
			// After a level-up the chain continues through RequestRoutine's 0.2-second wait
			// instead of animating.
			StartCoroutine(RequestRoutine());
		}else{
			StartCoroutine(AddSoulRoutine());
		}
	}

	// 表現 增加靈魂數值
	private IEnumerator AddSoulRoutine()
	{
		// The loop runs eleven times (curPlayNum 0 through 10), and integer division drops any
		// remainder, so a cost of 25 animates in steps of 2; the lines after the loop set the
		// exact values.
		int		playNum		= 10;		// 動畫次數
		int		curPlayNum	= 0;
		int		curSoul		= userArtifact.soul - curNeedSoul;
		int		addSoul		= curNeedSoul / playNum;

		float fillAmount	= 0;
				
		while (playNum >= curPlayNum)
		{
			yield return new WaitForSeconds(0.01f);
			curSoul			+= addSoul;

			txtNeedSoul.text							= curSoul + "/" + curBaseSoul.soul;
			fillAmount									= (float)curSoul / (float)curBaseSoul.soul;
			fillAmount									= fillAmount > 1 ? 1f : fillAmount;
			uiSliderController.fillAmount 				= fillAmount;

			curPlayNum++;
		}
		
		txtNeedSoul.text							= userArtifact.soul + "/" + curBaseSoul.soul;
		fillAmount									= (float)userArtifact.soul / (float)curBaseSoul.soul;
		fillAmount									= fillAmount > 1 ? 1f : fillAmount;
		uiSliderController.fillAmount 				= fillAmount;
		
		UpdateUserSoul();
		
		// Continues the hold chain; after release this call stops at the isPointUp check or at one
		// of the tips before it.
		RequestAddSoul();
		yield return null;
	}

	void OnDestroy()
	{
		// Stops the RevertSoul poll and any pending delayAdd.
		CancelInvoke ();
	}
}
