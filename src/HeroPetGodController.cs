/*
 * Runs a pet's god panel, where each god index has a level, a level-up or breakthrough step and a
 * row of gem sockets. SetData shows the view, loads config rows once, binds the gem bag's click
 * handler and picks a god index. OnValueChange stores that index in curToggleIndex, then refreshes
 * the god panel, the sockets, the selection effect and the red markers. UpdateUIGod caches
 * baseGodGrade, baseGod, openNeed, isEoungh, needNum, userNum and baseShop, and the level-up, buy
 * and gem handlers read those values later, so it must run again after every index change. Server
 * calls go through SocketController.api, and their callbacks refresh the views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using DarkTonic.MasterAudio;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Weak.Step;

public class HeroPetGodController : UIViewController<User_pet>
{
	[SerializeField]
	private HeroModel model;

	[SerializeField]
	private Text[] lvTxts;

	[SerializeField]
	private GameObject[] stoneObjs;

	[SerializeField]
	private GameObject[] godObjs;

	[SerializeField]
	private GameObject[] godObjsEffectSelect;

	[SerializeField]
	private Text[] gemTxts;

	[SerializeField]
	private GameObject[] gemLocks;

	[SerializeField]
	private GameObject godCells;

	[SerializeField]
	private Text gemsOpenTxt;

	[SerializeField]
	private GameObject UpLvObj;

	[SerializeField]
	private Text UpLvObjName;

	[SerializeField]
	private Text UpLvObjLv;

	[SerializeField]
	private Text UpLvObjProperty;

	[SerializeField]
	private Text UpLvObjPropertyAdd;

	[SerializeField]
	private Text UpLvObjNeedGold;

	[SerializeField]
	private Text UpLvObjOneKey;

	[SerializeField]
	private GameObject UpGradeObj;

	[SerializeField]
	private Text UpGradeObjProperty;

	[SerializeField]
	private Text UpGradeObjPropertyAdd;

	[SerializeField]
	private GameObject UpGradeObjNeedItem;

	[SerializeField]
	private UISliderController UpGradeObjSlider;

	[SerializeField]
	private Text UpGradeObjSliderTxt;

	[SerializeField]
	private Text UpGradeObjNeedItemNum;

	[SerializeField]
	private GameObject UpMaxObj;

	[SerializeField]
	private Text UpMaxObjName;

	[SerializeField]
	private Text UpMaxObjLv;

	[SerializeField]
	private Text UpMaxObjProperty;

	[SerializeField]
	private HeroPetGodWearGem heroPetGodWearGem;

	[SerializeField]
	private GameObject heroPetGod;

	[SerializeField]
	private Button BtnBack;

	[SerializeField]
	private Text heroPetGodWearGemInfo;

	[SerializeField]
	private GameObject BtnGotoGbj;

	[SerializeField]
	private Button BtnCompose;

	private Base_pet bPet;

	private int curToggleIndex;

	private Base_god_grade baseGodGrade;

	private CommonCell commonCellItem;

	private Base_god baseGod;

	private bool isEnoughItem;

	private string[] openNeed;

	private List<CommonCell> commonCells = new List<CommonCell>();

	private bool isEoungh;

	private Base_openFunc baseOpenFunc;

	private int needNum;

	private int userNum;

	private Base_shop baseShop;

	[SerializeField]
	private GameObject[] redGodArr;

	[SerializeField]
	private GameObject[] redGemArr;

	[SerializeField]
	private GameObject redGrade;

	[SerializeField]
	private AudioClip wrongAnswerAudio;

	private int godMax;

	private Base_copyActivity_dig tDataDig;

	protected override void Awake()
	{
		base.Awake();
		// Count minus one is taken as the top level. With 11 grade rows godMax is 10, and
		// UpdateUIGod shows the max panel once the stored level reaches it.
		godMax = DataPort.pet.ListGodGrade.Count - 1;
	}

	public void SetData(User_pet _userPet, bool isShow)
	{
		// Hiding returns at once, so a hidden view keeps its old cached state.
		base.gameObject.SetActive(isShow);
		if (!isShow)
		{
			return;
		}
		// Both rows are queried only on the first visible call and are reused afterwards.
		// baseOpenFunc is read without a null check below and in OnClickGemCell, so those run only
		// after this load.
		if (baseOpenFunc == null)
		{
			baseOpenFunc = Singleton.Instance.DBH.SelectFirstDB<Base_openFunc>("base_openfunc", "typeID=" + 2207 + " and enterType=1", string.Empty);
		}
		if (tDataDig == null)
		{
			tDataDig = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivity_dig>("base_copyActivityDig", "id=1", string.Empty);
		}
		Data = _userPet;
		model.Data = _userPet;
		if (heroPetGodWearGem.onClickCell == null)
		{
			heroPetGodWearGem.onClickCell = OnClickBagStoneCell;
		}
		heroPetGodWearGem.gameObject.SetActive(false);
		heroPetGod.SetActive(true);
		BtnBack.gameObject.SetActive(false);
		if (isShow)
		{
			// During the WeakTip_StMisHeroGodsUp guide step, the first god whose level string is
			// exactly "10" is selected, falling back to 0. For example, ["3","10","10","0"]
			// selects index 1.
			if ((bool)WeakTip.instances && WeakTip.instances.STEP_VO != null && WeakTip.instances.STEP_VO.GetType() == typeof(WeakTip_StMisHeroGodsUp))
			{
				int godIndex = 0;
				for (int i = 0; i < _userPet.god.Length; i++)
				{
					if (_userPet.god[i].Equals("10"))
					{
						godIndex = i;
						break;
					}
				}
				OnValueChange(godIndex);
			}
			else
			{
				OnValueChange(0);
			}
		}
		// If the player is under the unlock level, the text shows the level needed; otherwise it
		// shows the pet's name, coloured by quality, with its upgrade count.
		if (baseOpenFunc.lv > DataPort.user.data.lv)
		{
			gemsOpenTxt.text = Language.Get(13024) + baseOpenFunc.lv;
		}
		else
		{
			gemsOpenTxt.text = Language.Get(13025) + "\n<color=" + Func.PetNameColor()[data.BasePet.quality] + ">" + data.BasePet.name + "+" + data.upgrade + "</color>";
		}
	}

	public override void UpdateUI()
	{
		bPet = data.BasePet;
		int i = 0;
		// Each label reads data.god at the same index, so data.god needs at least lvTxts.Length
		// entries.
		for (int count = lvTxts.Length; i < count; i++)
		{
			lvTxts[i].text = "L" + data.god[i];
		}
		UpdateUIGod();
		UpdateUIGodGem();
		UpdateRedMessage();
	}

	private void UpdateRedMessage()
	{
		foreach (GameObject redGod in redGodArr)
		{
			redGod.SetActive(false);
		}
		// A god's marker is lit when its gems can be improved, or when it can level or break
		// through. The upgrade part counts only while the god feature is open.
		for (int i = 0; i < 4; i++)
		{
			bool gemRed = DataPort.redMessage.CheckForHeroGemRedMessage(Data, i);
			bool upgradeRed = OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵) && (DataPort.pet.IsGodCanUpgrade(Data, i) || DataPort.pet.IsPetGodCanUpgrade(Data, i));
			if (gemRed || upgradeRed)
			{
				redGodArr[i].SetActive(true);
			}
			else
			{
				redGodArr[i].SetActive(false);
			}
		}
		// The three gem markers describe only the currently selected god.
		for (int j = 0; j < 3; j++)
		{
			if (OpenFunc.IsOpen(BtnFuncCellType.y英雄宝石) && DataPort.pet.IsCanGemUpLv(Data, curToggleIndex, j))
			{
				redGemArr[j].SetActive(true);
			}
			else
			{
				redGemArr[j].SetActive(false);
			}
		}
		if (OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵))
		{
			bool godCanUpgrade = DataPort.pet.IsGodCanUpgrade(Data, curToggleIndex);
			bool petGodCanUpgrade = DataPort.pet.IsPetGodCanUpgrade(Data, curToggleIndex);
			if (godCanUpgrade || petGodCanUpgrade)
			{
				redGrade.SetActive(true);
			}
			else
			{
				redGrade.SetActive(false);
			}
		}
		else
		{
			redGrade.SetActive(false);
		}
		// The parent property view keeps its own markers in step with this one.
		if (HeroPetProperty.instance != null)
		{
			HeroPetProperty.instance.UpdateRedMessage();
		}
	}

	public void OnValueChange(int index)
	{
		curToggleIndex = index;
		UpdateUIGod();
		UpdateUIGodGem();
		ChangeSelectedEff(index);
		UpdateRedMessage();
	}

	private void UpdateUIGod()
	{
		// The grade row is matched on the stored level string, parsed each time.
		// SelectFirstBaseGod takes a one-based id, so index 0 maps to god 1.
		baseGodGrade = DataPort.pet.ListGodGrade.Find((Base_god_grade p) => p.lv == int.Parse(data.god[curToggleIndex]));
		baseGod = DataPort.pet.SelectFirstBaseGod(curToggleIndex + 1);
		openNeed = baseGod.openNeed.ToArray();
		UpLvObj.gameObject.SetActive(false);
		UpGradeObj.gameObject.SetActive(false);
		UpMaxObj.gameObject.SetActive(false);
		heroPetGodWearGemInfo.text = baseGod.info;
		Property property = new Property();
		property.InitValueFromJson(GetCurPro(baseGodGrade));
		// isEoungh is cleared only in the breakthrough branch when items are short. In the plain
		// level-up branch it stays true, and the gold check decides instead.
		isEoungh = true;
		// One of three panels is shown: max level, plain level-up when isUpdate is 0, or
		// breakthrough otherwise.
		if (baseGodGrade.lv >= godMax)
		{
			UpMaxObj.gameObject.SetActive(true);
			UpMaxObjName.text = baseGod.name;
			UpMaxObjLv.text = "L" + data.god[curToggleIndex];
			UpMaxObjProperty.text = property.ToStringArray(":").ToString(":");
		}
		else
		{
			Base_god_grade nextProperty = DataPort.pet.ListGodGrade.Find((Base_god_grade p) => p.lv == int.Parse(data.god[curToggleIndex]) + 1);
			Property property2 = new Property();
			property2.InitValueFromJson(GetCurPro(nextProperty));
			if (baseGodGrade.isUpdate == 0)
			{
				UpLvObj.gameObject.SetActive(true);
				UpLvObjName.text = baseGod.name;
				UpLvObjLv.text = "L" + data.god[curToggleIndex];
				// At level 0 a zero line for the god's own stat is shown in place of the grade's
				// property text.
				UpLvObjProperty.text = ((baseGodGrade.lv != 0) ? property.ToStringArray(":").ToString(":") : GetCurProInitLv());
				UpLvObjPropertyAdd.text = property2.ToStringArrayValueOnly();
				UpLvObjNeedGold.text = baseGodGrade.needGold.ToString();
				UpLvObjOneKey.text = "x " + CanUpLvNum();
			}
			else
			{
				UpGradeObj.gameObject.SetActive(true);
				UpGradeObjProperty.text = property.ToStringArray(":").ToString(":");
				UpGradeObjPropertyAdd.text = property2.ToStringArrayValueOnly();
				// The required-item cell is created once and then reused with new data.
				if (commonCellItem == null)
				{
					commonCellItem = CommonCell.Create(UpGradeObjNeedItem.transform);
				}
				CommonCellData commonCellData = new CommonCellData(baseGodGrade.upGradeItem);
				commonCellData.hideNum = true;
				commonCellItem.Data = commonCellData;
				User_item userBag = DataPort.item.GetUserBag(commonCellItem.Data.baseId);
				// This shop row is the one whose award is the needed item, prefixed with "i_".
				// OpenRaidsTip uses its price and RaidsTipCallBack uses its id.
				baseShop = Singleton.Instance.DBH.SelectFirstDB<Base_shop>("base_shop", "award = 'i_" + commonCellItem.Data.baseId + "'");
				float chance = 0f;
				float percent = 0f;
				// A stored rate of "0" means no bonus; any other value is added to the base
				// chance. With successChance 0.3 and godRate "0.25", the chance is 0.55 and the
				// text reads 55%. The slider is capped at 1, but the text can go past 100%.
				if (data.godRate[curToggleIndex] == "0")
				{
					chance = baseGodGrade.successChance;
					percent = baseGodGrade.successChance * 100f;
				}
				else
				{
					chance = float.Parse(data.godRate[curToggleIndex]) + baseGodGrade.successChance;
					percent = chance * 100f;
				}
				UpGradeObjSlider.fillAmount = ((chance <= 1f) ? chance : 1f);
				UpGradeObjSliderTxt.text = Language.Get(13026) + percent.ToString("f0") + "%";
				// These counts are kept so the buy tip can work out the shortfall later.
				needNum = commonCellItem.Data.num;
				userNum = 0;
				if (userBag != null)
				{
					userNum = userBag.num;
					if (userBag.num < commonCellItem.Data.num)
					{
						UpGradeObjNeedItemNum.text = "<color=\"#ff0000ff\">" + userNum + "</color>/" + needNum;
						isEoungh = false;
					}
					else
					{
						UpGradeObjNeedItemNum.text = userNum + "/" + needNum;
					}
				}
				else
				{
					UpGradeObjNeedItemNum.text = "<color=\"#ff0000ff\">0</color>/" + needNum;
					isEoungh = false;
				}
			}
		}
	}

	/// <summary>
	/// Counts the levels from the current one up to the first breakthrough row above it, or up to
	/// the last index if there is none. At level 3 with a breakthrough at 5, the result is 2. At
	/// level 3 with no breakthrough and 11 rows, it is 7. Find takes the first match in list order.
	/// </summary>
	private int CanUpLvNum()
	{
		Base_god_grade base_god_grade = DataPort.pet.ListGodGrade.Find((Base_god_grade p) => p.lv > int.Parse(data.god[curToggleIndex]) && p.isUpdate == 1);
		int godLv = int.Parse(data.god[curToggleIndex]);
		int lv;
		if (base_god_grade == null)
		{
			lv = DataPort.pet.ListGodGrade.Count - 1;
		}
		else
		{
			lv = base_god_grade.lv;
		}
		return lv - godLv;
	}

	private void UpdateUIGodGem()
	{
		// Cells are created lazily under stoneObjs in order, so commonCells[i] always matches
		// socket i.
		string[] array = data.godGem[curToggleIndex].ToArray();
		int i = 0;
		for (int count = array.Length; i < count; i++)
		{
			if (commonCells.Count == i)
			{
				commonCells.Add(CommonCell.Create(stoneObjs[i].transform));
			}
			gemLocks[i].gameObject.SetActive(false);
			// Each socket is locked, empty or filled. Empty sockets get null Data, which
			// OnClickUserGem uses to skip them.
			if (int.Parse(baseGod.OpenNeed[i]) > data.upgrade)
			{
				commonCells[i].gameObject.SetActive(false);
				gemLocks[i].gameObject.SetActive(true);
				gemTxts[i].text = "+" + openNeed[i] + "\n" + Language.Get(13027);
			}
			else if (int.Parse(array[i]) == 0)
			{
				commonCells[i].gameObject.SetActive(false);
				commonCells[i].Data = null;
				if (baseOpenFunc.lv > DataPort.user.data.lv)
				{
					gemTxts[i].text = Language.Get(13028);
				}
				else
				{
					gemTxts[i].text = "<color=yellow>" + Language.Get(13029) + "</color>";
				}
			}
			else
			{
				commonCells[i].gameObject.SetActive(true);
				// The cell data string is "g_", the gem id, then ":0".
				commonCells[i].Data = new CommonCellData("g_" + array[i] + ":0");
				commonCells[i].onPointerClick = OnClickUserGem;
				gemTxts[i].text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Finds the clicked gem's socket by matching ids among filled cells; the first match wins, and
	/// slotIndex stays 0 if none matches. The tip offers level-up only when IsShowUpStone allows
	/// it, always offers unequip, and also switches to the bag panel.
	/// </summary>
	private void OnClickUserGem(CommonCell obj)
	{
		Dictionary<string, Action> dictionary = new Dictionary<string, Action>();
		Base_gem gem = obj.Data.originData as Base_gem;
		string gemName = gem.name;
		Property property = new Property();
		property.InitValueFromJson(gem.property);
		string propertyText = property.ToStringArray(":").ToString("\n");
		string[] array = data.godGem[curToggleIndex].ToArray();
		int i = 0;
		int count = array.Length;
		int slotIndex = 0;
		for (; i < count; i++)
		{
			if (commonCells[i].Data == null)
			{
				continue;
			}
			commonCells[i].gameObject.SetActive(true);
			if ((commonCells[i].Data.originData as Base_gem).id == gem.id)
			{
				slotIndex = i;
				break;
			}
		}
		// Advances the guide step tied to opening a socketed stone.
		WeakTip.onClickBtnNext(this, "OpenDownStone");
		if (IsShowUpStone(gem))
		{
			dictionary.Add(Language.Get(12061), delegate
			{
				JsonData jsonData = new JsonData();
				jsonData["godIndex"] = curToggleIndex;
				jsonData["index"] = slotIndex;
				jsonData["pid"] = data.pid;
				SocketController.api("Gem.Lvup", jsonData, delegate(JsonData d)
				{
					MainController.CloseUI("tipEquipStoneConfirm");
					UpdateUIGodGem();
					UpdateGodBag();
					UpdateRedMessage();
					MasterAudio.PlaySound("EquipUpgrade");
				});
			});
		}
		dictionary.Add(Language.Get(12062), delegate
		{
			JsonData jsonData = new JsonData();
			jsonData["godIndex"] = curToggleIndex;
			jsonData["index"] = slotIndex;
			jsonData["pid"] = data.pid;
			SocketController.api("God.UnEquip", jsonData, delegate
			{
				MainController.CloseUI("tipEquipStoneConfirm");
				UpdateUIGodGem();
				UpdateGodBag();
				UpdateRedMessage();
			});
		});
		TipEquipStoneConfirmVo tipData = new TipEquipStoneConfirmVo(gemName, propertyText, dictionary, obj.transform.position);
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "tipEquipStoneConfirm", ViewState.Show, tipData);
		OnClickGemBtn();
	}

	/// <summary>
	/// Returns true if the player owns a gem of the same type that is either the same level with at
	/// least 2 held, or a higher level. For a level 2 gem: level 2 x2 gives true, while only level
	/// 2 x1 plus level 1 x5 gives false.
	/// </summary>
	private bool IsShowUpStone(Base_gem baseGem)
	{
		List<User_gem> allUserGem = DataPort.gem.GetAllUserGem();
		int i = 0;
		for (int count = allUserGem.Count; i < count; i++)
		{
			if (allUserGem[i].BaseGem.type == baseGem.type)
			{
				if (allUserGem[i].BaseGem.lv == baseGem.lv)
				{
					if (allUserGem[i].num >= 2)
					{
						return true;
					}
				}
				else if (allUserGem[i].BaseGem.lv > baseGem.lv)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Picks the grade's property JSON for the selected god index, 0 to 3. Any other index gives an
	/// empty string.
	/// </summary>
	private string GetCurPro(Base_god_grade _baseGodgrade)
	{
		string result = string.Empty;
		switch (curToggleIndex)
		{
		case 0:
			result = _baseGodgrade.heartPro;
			break;
		case 1:
			result = _baseGodgrade.bodyPro;
			break;
		case 2:
			result = _baseGodgrade.spritePro;
			break;
		case 3:
			result = _baseGodgrade.eyePro;
			break;
		}
		return result;
	}

	/// <summary>
	/// Gives a zero-valued line for the stat tied to each god index, used when the level is 0.
	/// </summary>
	private string GetCurProInitLv()
	{
		string result = string.Empty;
		switch (curToggleIndex)
		{
		case 0:
			result = Property.GetFieldName(PropertyField.Attack) + ": 0";
			break;
		case 1:
			result = Property.GetFieldName(PropertyField.Hp) + ": 0";
			break;
		case 2:
			result = Property.GetFieldName(PropertyField.PDef) + ": 0";
			break;
		case 3:
			result = Property.GetFieldName(PropertyField.MDef) + ": 0";
			break;
		}
		return result;
	}

	private void OpenRaidsTip()
	{
		List<string> info = new List<string>();
		List<int> money = new List<int>();
		// The shortfall is bought at the shop price. Needing 5 and holding 2 means buying 3, which
		// at price 40 costs 120.
		int buyNum = needNum - userNum;
		info.Add(Language.Get(13060) + buyNum);
		money.Add(buyNum * baseShop.price);
		RaidsTipVO tipData = new RaidsTipVO(info, money, RaidsTipCallBack);
		RaidsTip.Show(MainController.ContainerFrontTop, tipData);
	}

	/// <summary>
	/// Buys the shortfall with tableType 2. The reply lists any awards, then UpdateUIGod recomputes
	/// the counts and isEoungh.
	/// </summary>
	private void RaidsTipCallBack()
	{
		JsonData jsonData = new JsonData();
		jsonData["iid"] = baseShop.id;
		jsonData["num"] = needNum - userNum;
		jsonData["tableType"] = 2;
		SocketController.api("Item.BuyItem", jsonData, delegate(JsonData js)
		{
			if (((IDictionary)js).Contains("addWards"))
			{
				DataPort.tip.ViewAwardList(js["addWards"].ToString(), null);
			}
			UpdateUIGod();
			UpdateRedMessage();
		});
	}

	/// <summary>
	/// The checks run in order: pet level, items, then gold. The first one that fails shows its
	/// message and stops the request.
	/// </summary>
	public void OnClickUpLvGrade()
	{
		if (baseGodGrade.petLv > data.lv)
		{
			DataPort.tip.ViewSys(Language.Get(13030, new string[] { baseGodGrade.petLv.ToString() }), false);
			return;
		}
		if (!isEoungh)
		{
			OpenRaidsTip();
			return;
		}
		if (baseGodGrade.needGold > DataPort.user.data.gold)
		{
			DataPort.tip.ViewSys(Language.Get(65), false);
			return;
		}
		JsonData jsonData = new JsonData();
		jsonData["pid"] = data.pid;
		jsonData["index"] = curToggleIndex;
		SocketController.api("God.UpdateLv", jsonData, callBackUpLvGrade);
	}

	/// <summary>
	/// Runs the same checks as OnClickUpLvGrade, but sends onekey=1 to level up in one request.
	/// </summary>
	public void OnClickOneKeyUpLvGrade()
	{
		if (baseGodGrade.petLv > data.lv)
		{
			DataPort.tip.ViewSys(Language.Get(13030, new string[] { baseGodGrade.petLv.ToString() }), false);
			return;
		}
		if (!isEoungh)
		{
			OpenRaidsTip();
			return;
		}
		if (baseGodGrade.needGold > DataPort.user.data.gold)
		{
			DataPort.tip.ViewSys(Language.Get(65), false);
			return;
		}
		JsonData jsonData = new JsonData();
		jsonData["pid"] = data.pid;
		jsonData["onekey"] = 1;
		jsonData["index"] = curToggleIndex;
		SocketController.api("God.UpdateLv", jsonData, callBackUpLvGrade);
	}

	/// <summary>
	/// The pet data is reloaded before anything else. A reply containing "failure" plays the wrong
	/// sound and skips the success effect.
	/// </summary>
	private void callBackUpLvGrade(JsonData obj)
	{
		Data = DataPort.pet.GetUserPetPID(data.pid);
		if (((IDictionary)obj).Contains("failure"))
		{
			DataPort.tip.ViewSys(Language.Get(13031), false);
			BaseISingleton<SoundManager>.I.PlayKeySound2D(wrongAnswerAudio);
			return;
		}
		WeakTip.onClickBtnNext(base.gameObject, "UpLvGrade");
		// A pooled effect is parented under the selected god, scaled by 50 and returned to the
		// pool after 1.67 seconds.
		GameObject gameObject = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[1]);
		gameObject.transform.parent = godObjs[curToggleIndex].transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(50f, 50f, 50f);
		gameObject.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
		MasterAudio.PlaySound("HeroExpUp");
	}

	/// <summary>
	/// Builds the tip for a gem in the bag. Equip is offered when the player holds that gem;
	/// compose is offered when at least 3 are held and a next stone exists.
	/// </summary>
	private void OnClickBagStoneCell(CommonCell obj)
	{
		User_gem uGem = obj.Data.originData as User_gem;
		string gemName = uGem.BaseGem.name;
		Property property = new Property();
		property.InitValueFromJson(uGem.BaseGem.property);
		string propertyText = property.ToStringArray(":").ToString("\n");
		Dictionary<string, Action> dictionary = new Dictionary<string, Action>();
		User_gem userGemByGid = DataPort.gem.GetUserGemByGid(uGem.BaseGem.id);
		if (userGemByGid != null)
		{
			dictionary.Add(Language.Get(12059), delegate
			{
				// A result of -1 means there is neither a same-type socket nor a free unlocked
				// one.
				int slotIndex = curSlotIndex(uGem.BaseGem.type);
				if (slotIndex == -1)
				{
					DataPort.tip.ViewSys(Language.Get(13032), false);
				}
				else
				{
					JsonData jsonData = new JsonData();
					jsonData["godIndex"] = curToggleIndex;
					jsonData["gid"] = uGem.gid;
					jsonData["index"] = slotIndex;
					jsonData["pid"] = data.pid;
					SocketController.api("God.EquipGem", jsonData, delegate
					{
						MainController.CloseUI("tipEquipStoneConfirm");
						UpdateUIGodGem();
						UpdateGodBag();
						if (HeroPetProperty.instance != null)
						{
							HeroPetProperty.instance.UpdateUIData();
						}
						UpdateRedMessage();
						MasterAudio.PlaySound("EquipUpgrade");
					});
				}
			});
			if (userGemByGid.num >= 3 && uGem.BaseGem.nextStoneID != 0)
			{
				dictionary.Add(Language.Get(12060), delegate
				{
					JsonData jsonData = new JsonData();
					jsonData["gid"] = uGem.gid;
					jsonData["type"] = 0;
					SocketController.api("Gem.Composite", jsonData, delegate
					{
						MainController.CloseUI("tipEquipStoneConfirm");
						UpdateGodBag();
						if (HeroPetProperty.instance != null)
						{
							HeroPetProperty.instance.UpdateUIData();
						}
					});
				});
			}
		}
		TipEquipStoneConfirmVo tipData = new TipEquipStoneConfirmVo(gemName, propertyText, dictionary, obj.transform.position);
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "tipEquipStoneConfirm", ViewState.Show, tipData);
	}

	/// <summary>
	/// Prefers the first socket already holding a gem of the same type, which gets replaced, then
	/// the first empty unlocked socket. Reads exactly three entries. With sockets ["0","105","0"]
	/// and gem 105 of type 2, asking for type 2 gives 1.
	/// </summary>
	private int curSlotIndex(int _index)
	{
		string[] array = data.godGem[curToggleIndex].ToArray();
		int slotCount = 3;
		for (int i = 0; i < slotCount; i++)
		{
			if (int.Parse(array[i]) <= 0)
			{
				continue;
			}
			Base_gem base_gem = Singleton.Instance.DBH.SelectFirstDB<Base_gem>("base_gem", "id = " + array[i]);
			if (base_gem.type == _index)
			{
				return i;
			}
		}
		for (int j = 0; j < slotCount; j++)
		{
			if (int.Parse(array[j]) <= 0 && int.Parse(baseGod.OpenNeed[j]) <= data.upgrade)
			{
				return j;
			}
		}
		return -1;
	}

	private void UpdateGodBag()
	{
		List<User_gem> typeUserGem = DataPort.gem.GetTypeUserGem(baseGod.gem);
		// Sorts by gem level descending, then by id ascending.
		typeUserGem.Sort((User_gem x, User_gem y) => (x.BaseGem.lv != y.BaseGem.lv) ? (-x.BaseGem.lv.CompareTo(y.BaseGem.lv)) : x.BaseGem.id.CompareTo(y.BaseGem.id));
		// A non-empty list shows the compose button; an empty one shows the button that leads to
		// where gems are earned.
		if (typeUserGem != null && typeUserGem.Count > 0)
		{
			BtnGotoGbj.SetActive(false);
			BtnCompose.gameObject.SetActive(true);
		}
		else
		{
			BtnGotoGbj.SetActive(true);
			BtnCompose.gameObject.SetActive(false);
		}
		heroPetGodWearGem.dataList = typeUserGem;
		heroPetGodWearGem.ReloadToTop();
	}

	/// <summary>
	/// Only the effect at curIndex stays active.
	/// </summary>
	private void ChangeSelectedEff(int curIndex)
	{
		int i = 0;
		for (int count = godObjsEffectSelect.Length; i < count; i++)
		{
			godObjsEffectSelect[i].SetActive(curIndex == i);
		}
	}

	/// <summary>
	/// Checks the player's unlock level first, then the socket's pet upgrade requirement, before
	/// opening the bag.
	/// </summary>
	public void OnClickGemCell(int _index)
	{
		if (baseOpenFunc.lv > DataPort.user.data.lv)
		{
			DataPort.tip.ViewSys(Language.Get(13033, new string[] { baseOpenFunc.lv.ToString() }), false);
		}
		else if (int.Parse(openNeed[_index]) > data.upgrade)
		{
			DataPort.tip.ViewSys(Language.Get(13034), false);
		}
		else
		{
			OnClickGemBtn();
		}
	}

	/// <summary>
	/// Sends a type 1 composite only when some composable gem has at least 3 held. Otherwise it
	/// shows the same message as having no composable gems.
	/// </summary>
	public void OnClickAllCompose()
	{
		List<User_gem> allUserGem = DataPort.gem.GetAllUserGem();
		allUserGem = allUserGem.FindAll((User_gem d) => d.BaseGem.nextStoneID != 0);
		if (allUserGem.Count <= 0)
		{
			DataPort.tip.ViewSys(Language.Get(13035), false);
			return;
		}
		bool canComposite = false;
		foreach (User_gem item in allUserGem)
		{
			if (item.num >= 3)
			{
				canComposite = true;
				break;
			}
		}
		if (canComposite)
		{
			JsonData jsonData = new JsonData();
			jsonData["type"] = 1;
			SocketController.api("Gem.Composite", jsonData, delegate
			{
				UpdateGodBag();
			});
		}
		else
		{
			DataPort.tip.ViewSys(Language.Get(13035), false);
		}
	}

	/// <summary>
	/// Swaps the god panel for the gem bag and reloads the bag for the current god's gem type.
	/// </summary>
	public void OnClickGemBtn()
	{
		heroPetGodWearGem.gameObject.SetActive(true);
		heroPetGod.SetActive(false);
		BtnBack.gameObject.SetActive(true);
		UpdateGodBag();
	}

	public void OnClickReturn()
	{
		heroPetGodWearGem.gameObject.SetActive(false);
		heroPetGod.SetActive(true);
		BtnBack.gameObject.SetActive(false);
	}

	/// <summary>
	/// Closes the property view and opens the dig activity, but only once the player reaches its
	/// opening level.
	/// </summary>
	public void OnClickGotoGems()
	{
		if (DataPort.user.data.lv < tDataDig.openLv)
		{
			DataPort.tip.ViewSys(Language.Get(13036, new string[] { tDataDig.openLv.ToString() }), false);
			return;
		}
		MainController.CloseUI("HeroPetProperty", false);
		MainController.OpenUI("CopyActiv_dig", Copy.single ? Copy.single.ContainerPanel : null);
	}

	public void OnBeforeHidePropertyController()
	{
		model.gameObject.SetActive(false);
		godCells.SetActive(false);
	}

	/// <summary>
	/// Clears the created cells and drops the cached rows.
	/// </summary>
	private void OnDestroy()
	{
		int i = 0;
		for (int count = commonCells.Count; i < count; i++)
		{
			if (commonCells[i] != null)
			{
				commonCells[i].Clear();
				commonCells[i] = null;
			}
		}
		if (commonCellItem != null)
		{
			commonCellItem.Clear();
		}
		commonCellItem = null;
		commonCells = null;
		openNeed = null;
		baseGodGrade = null;
		baseGod = null;
	}
}
