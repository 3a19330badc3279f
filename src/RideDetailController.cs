/*
 * Shows the detail panel for one ride record and drives its level-up, evolve, buy, equip and
 * fantasy actions. UpdateUI looks up the player's record for the ride; a missing record or level 0
 * counts as not owned. An owned ride gets its level, stat bars and either coin/food costs or a
 * stone cost. An unowned ride gets level-1 stats, an obtain hint and a skill preview. UpdateUI
 * caches costGold, costFood and stoneEnough, which OnClickBtnUpgrade reads, so it must run before
 * the upgrade button is used. The static Instance lets RideFantastyController hide and restore the
 * model.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class RideDetailController : UIDataController<Base_ride>
{
	[SerializeField]
	private GameObject hasRide;

	[SerializeField]
	private GameObject hasNoRide;

	[SerializeField]
	private Text txtSkillInfo;

	[SerializeField]
	private GameObject[] conObtainChannel;

	/// <summary>
	/// Indices 0-3 hold current-level ratios and 4-7 hold next-level ratios; SelectUI only moves
	/// 0-3.
	/// </summary>
	[SerializeField]
	private Slider[] slidProperty;

	/// <summary>
	/// Entries 0-3 hold stat names and 4-7 the matching values, in hp, attack, pDef, mDef order.
	/// </summary>
	[SerializeField]
	private Text[] txtProperty;

	[SerializeField]
	private Text txtSpar;

	[SerializeField]
	private GameObject conShop;

	[SerializeField]
	private Text txtTitleInfo;

	[SerializeField]
	private Text txtCoin;

	[SerializeField]
	private Text txtProvisions;

	[SerializeField]
	private Text txtStone;

	[SerializeField]
	private Text txtStoneInfo;

	[SerializeField]
	private Button button_Upgrade;

	[SerializeField]
	private Button Button_Rise;

	[SerializeField]
	private Image imgExpend;

	[SerializeField]
	private Sprite[] spExpendType;

	[SerializeField]
	private Button btnUpgrade;

	[SerializeField]
	private Text txtReminder;

	[SerializeField]
	private RideController rideController;

	[SerializeField]
	private Text txtBtnUpgrade;

	[SerializeField]
	private Text txtBtnEquip;

	[SerializeField]
	private HeroSkillIcon skillIcon;

	[SerializeField]
	private RideInfo rideInfo;

	[SerializeField]
	private Button btnFantasy;

	[SerializeField]
	private GameObject[] preEffRide;

	private Base_ride curBaseRide;

	[SerializeField]
	private RideFantastyController rideFantastyController;

	/// <summary>
	/// One row per slider 0-3, as x and y anchored positions, used for the not-owned layout.
	/// </summary>
	private int[,] hasNoRidePosition = new int[4, 2]
	{
		{ -128, -327 },
		{ -128, -412 },
		{ 183, -327 },
		{ 183, -412 }
	};

	/// <summary>
	/// Owned layout: sliders 0-3 stack at x 197, 60 units apart in y.
	/// </summary>
	private int[,] hasRidePosition = new int[4, 2]
	{
		{ 197, -116 },
		{ 197, -176 },
		{ 197, -236 },
		{ 197, -296 }
	};

	/// <summary>
	/// Row 0 is the fantasy button position when owned, row 1 when not owned.
	/// </summary>
	private int[,] fansButtonPosition = new int[2, 2]
	{
		{ 0, 0 },
		{ 390, 379 }
	};

	[SerializeField]
	private RideModel modelRide;

	[SerializeField]
	private Text txtLv;

	[SerializeField]
	private GameObject modelContainer;

	public static RideDetailController Instance;

	[SerializeField]
	private GameObject panel_cost;

	[SerializeField]
	private RectTransform transformBg;

	[SerializeField]
	private GameObject full;

	/// <summary>
	/// Refreshed only when the owned ride is below lvMax, so at the cap it keeps the last computed
	/// cost.
	/// </summary>
	private int costGold;

	private int costFood;

	private int costEvo;

	/// <summary>
	/// Set only in the evolve branch of UpdateUI.
	/// </summary>
	private bool stoneEnough;

	private void Awake()
	{
		// Only one instance is tracked; the last one to wake replaces it, and OnDestroy clears it.
		Instance = this;
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		User_skill user_skill = null;
		User_ride userRideId = DataPort.ride.GetUserRideId(data.id);
		// A null lookup and a level-0 record both fall through to the not-owned layout.
		User_ride user_ride = ((userRideId == null) ? null : (((int)userRideId.lv > 0) ? userRideId : null));
		if (user_ride != null)
		{
			SelectUI(0);
			// The model is reassigned only when it is empty or shows a different id.
			if (modelRide.Data != null)
			{
				if (modelRide.Data.id != Data.id)
				{
					modelRide.Data = user_ride.BaseRide;
				}
			}
			else
			{
				modelRide.Data = user_ride.BaseRide;
			}
			txtReminder.text = string.Empty;
			Property property = user_ride.Property;
			UpdateUITextProperty(property);
			rideInfo.Data = user_ride.BaseRide;
			// The copy raised to lvMax gives the max-level stats that divide every bar.
			User_ride user_ride2 = user_ride.Copy();
			user_ride2.lv = (XorInt)data.lvMax;
			Property property2 = user_ride2.Property;
			// Example: lv 3 with lvMax 10 shows "L3/10".
			txtLv.text = "L" + user_ride.lv + "/" + data.lvMax;
			// Below the cap, bars 4-7 preview the next level, and costs are looked up for lv+1; lv
			// 3 prices level 4.
			if ((int)user_ride.lv < data.lvMax)
			{
				User_ride user_ride3 = user_ride.Copy();
				user_ride3.lv++;
				Property property3 = user_ride3.Property;
				UpdateUISliderProperty(0, property, property2);
				UpdateUISliderProperty(4, property3, property2);
				txtTitleInfo.text = Language.Get(30024);
				SetTextActivie(true);
				costGold = DataPort.ride.GetRideNextCostCoin(data, (int)user_ride3.lv);
				// N0 adds group separators and no decimals, e.g. 12500 becomes 12,500.
				txtCoin.text = costGold.ToString("N0");
				costFood = DataPort.ride.GetRideNextCostFood(data, (int)user_ride3.lv);
				txtProvisions.text = costFood.ToString("N0");
				txtBtnUpgrade.text = Language.Get(30025);
				btnUpgrade.interactable = true;
			}
			else
			{
				// At the cap both bar sets use the current stats.
				UpdateUISliderProperty(0, property, property2);
				UpdateUISliderProperty(4, property, property2);
				// With nextId 0, or with the next id reported as contained, evolving is closed:
				// the button is disabled and the full marker replaces the cost panel.
				if (data.nextId == 0)
				{
					txtCoin.text = "0/0";
					txtBtnUpgrade.text = Language.Get(30026);
					btnUpgrade.interactable = false;
					// This must follow SelectUI, which hides the full marker.
					full.gameObject.SetActive(true);
					panel_cost.SetActive(false);
				}
				else if (DataPort.ride.IsContainRideId(data.nextId))
				{
					txtCoin.text = "0/0";
					txtBtnUpgrade.text = Language.Get(30026);
					btnUpgrade.interactable = false;
					full.gameObject.SetActive(true);
					panel_cost.SetActive(false);
				}
				else
				{
					// Evolve mode: SetTextActivie(false) swaps coin/food texts for stone texts and
					// the upgrade button for the rise button.
					txtTitleInfo.text = Language.Get(30027);
					SetTextActivie(false);
					User_item userBag = DataPort.item.GetUserBag(1011);
					// A missing bag entry counts as zero stones. With 5 owned and 8 needed, a red
					// 5 shows against 8 and stoneEnough is false.
					if (userBag == null)
					{
						txtStone.text = "<color=red>0</color>/" + data.stone.ToString("N0");
						stoneEnough = false;
					}
					else
					{
						stoneEnough = userBag.num >= data.stone;
						txtStone.text = ((!stoneEnough) ? ("<color=red>" + userBag.num.ToString("N0") + "</color>/" + data.stone.ToString("N0")) : (userBag.num.ToString("N0") + "/" + data.stone.ToString("N0")));
					}
				}
			}
			// The fantasy button shows when any ride in the same group has a nonzero nextId.
			Base_ride base_ride = DataPort.ride.ListBase.Find((Base_ride d) => d.groupId == user_ride.BaseRide.groupId && d.nextId != 0);
			if (base_ride != null)
			{
				btnFantasy.gameObject.SetActive(true);
			}
			else
			{
				btnFantasy.gameObject.SetActive(false);
			}
			if (RideUpController.Instance.IsRideEquiped(user_ride.rid))
			{
				txtBtnEquip.text = Language.Get(30028);
			}
			else
			{
				txtBtnEquip.text = Language.Get(30029);
			}
			curBaseRide = user_ride.BaseRide;
			// The early return keeps the not-owned setup below from running for owned rides.
			return;
		}
		SelectUI(1);
		rideInfo.Data = Data;
		if (RideUpController.Instance.IsRideEquiped(data.id))
		{
			txtBtnEquip.text = Language.Get(30028);
		}
		else
		{
			txtBtnEquip.text = Language.Get(30030);
		}
		// With exId 0, txtSpar shows the second colon field of the first comma entry of price;
		// "a:300,b:5" gives 300. The hint names the achievement, or cites the activity, or uses
		// the default text.
		if (data.exId == 0)
		{
			txtSpar.text = Data.price.ToArray(',')[0].ToArray(':')[1];
			if (data.achvId > 0)
			{
				Base_achieve baseData = Singleton.Instance.DBH.GetBaseData<Base_achieve>(data.achvId);
				txtReminder.text = Language.Get(30031, new string[] { baseData.name });
			}
			else if (data.activityId > 0)
			{
				txtReminder.text = Language.Get(30032);
			}
			else
			{
				txtReminder.text = Language.Get(30033);
			}
		}
		else
		{
			// Otherwise the hint names the ride whose id equals exId.
			Base_ride base_ride2 = DataPort.ride.ListBase.Find((Base_ride d) => d.id == Data.exId);
			txtReminder.text = Language.Get(30036, new string[] { base_ride2.name });
		}
		// A new record with rid set to data.id and lv 1 gives the preview stats. Bars 4-7 are
		// zeroed because there is no next level.
		User_ride user_ride4 = new User_ride();
		user_ride4.rid = data.id;
		user_ride4.lv = (XorInt)1;
		Property property4 = user_ride4.Property;
		UpdateUITextProperty(property4);
		User_ride user_ride5 = user_ride4.Copy();
		user_ride5.lv = (XorInt)data.lvMax;
		Property property5 = user_ride5.Property;
		UpdateUISliderProperty(0, property4, property5);
		for (int i = 4; i < 8; i++)
		{
			slidProperty[i].value = 0f;
		}
		Base_ride base_ride3 = DataPort.ride.ListBase.Find((Base_ride d) => d.groupId == Data.groupId && d.nextId != 0);
		if (base_ride3 != null)
		{
			btnFantasy.gameObject.SetActive(true);
		}
		else
		{
			btnFantasy.gameObject.SetActive(false);
		}
		// The skill preview takes the player's role id and the ride's skill id. Pressing the icon
		// shows a brief tip and releasing it hides the tip.
		user_skill = new User_skill(1, DataPort.user.data.roleId, data.skillId, 5);
		curBaseRide = Data;
		skillIcon.UserSkill = user_skill;
		skillIcon.onPointerDownIcon = onPointerClickDownSkillIcon;
		skillIcon.onPointerUpIcon = onPointerClickUpSkillIcon;
		txtSkillInfo.text = user_skill.Info;
	}

	/// <summary>
	/// Index 0 is the owned layout, with a 352-high background; index 1 is the not-owned layout,
	/// with a 523-high one. It places sliders 0-3 and the fantasy button from the tables, then
	/// hides the full marker.
	/// </summary>
	private void SelectUI(int index)
	{
		Vector2 sizeDelta = transformBg.sizeDelta;
		if (index == 0)
		{
			hasRide.gameObject.SetActive(true);
			hasNoRide.gameObject.SetActive(false);
			btnFantasy.GetComponent<RectTransform>().anchoredPosition = new Vector2(fansButtonPosition[0, 0], fansButtonPosition[0, 1]);
			panel_cost.SetActive(true);
			sizeDelta.y = 352f;
		}
		else
		{
			hasRide.gameObject.SetActive(false);
			hasNoRide.gameObject.SetActive(true);
			btnFantasy.GetComponent<RectTransform>().anchoredPosition = new Vector2(fansButtonPosition[1, 0], fansButtonPosition[1, 1]);
			panel_cost.SetActive(false);
			sizeDelta.y = 523f;
		}
		transformBg.sizeDelta = sizeDelta;
		for (int i = 0; i < 4; i++)
		{
			Slider slider = slidProperty[i];
			switch (index)
			{
			case 0:
				slider.GetComponent<RectTransform>().anchoredPosition = new Vector3(hasRidePosition[i, 0], hasRidePosition[i, 1], 0f);
				break;
			case 1:
				slider.GetComponent<RectTransform>().anchoredPosition = new Vector3(hasNoRidePosition[i, 0], hasNoRidePosition[i, 1], 0f);
				break;
			}
		}
		full.gameObject.SetActive(false);
	}

	/// <summary>
	/// True shows coin, food and the upgrade button; false shows the stone texts and the rise
	/// button. The two groups are always opposite.
	/// </summary>
	private void SetTextActivie(bool value)
	{
		txtCoin.gameObject.SetActive(value);
		txtProvisions.gameObject.SetActive(value);
		txtStone.gameObject.SetActive(!value);
		txtStoneInfo.gameObject.SetActive(!value);
		button_Upgrade.gameObject.SetActive(value);
		Button_Rise.gameObject.SetActive(!value);
	}

	private void onPointerClickDownSkillIcon(HeroSkillIcon sIcon)
	{
		User_skill uSkill = sIcon.UserSkill;
		string info = uSkill.Info;
		// The tip is anchored at the icon's world position.
		Vector3 wPosition = new Vector3(sIcon.transform.position.x, sIcon.transform.position.y, sIcon.transform.position.z);
		TipBriefVO tipBriefVO = new TipBriefVO(uSkill.BSkill.name, info, wPosition);
		DataPort.tip.ViewBriefShow(tipBriefVO);
	}

	private void onPointerClickUpSkillIcon(HeroSkillIcon sIcon)
	{
		DataPort.tip.ViewBriefHide();
	}

	private void OnHideSkillComCellTip()
	{
		DataPort.tip.ViewBriefHide();
	}

	private void UpdateUITextProperty(Property prop)
	{
		txtProperty[0].text = Property.GetFieldName(PropertyField.Hp);
		txtProperty[1].text = Property.GetFieldName(PropertyField.Attack);
		txtProperty[2].text = Property.GetFieldName(PropertyField.PDef);
		txtProperty[3].text = Property.GetFieldName(PropertyField.MDef);
		txtProperty[4].text = string.Format("{0:N0}", prop.hp);
		txtProperty[5].text = string.Format("{0:N0}", prop.attack);
		txtProperty[6].text = string.Format("{0:N0}", prop.pDef);
		txtProperty[7].text = string.Format("{0:N0}", prop.mDef);
	}

	/// <summary>
	/// Fills four consecutive sliders from idx with cur/max, e.g. hp 150 of 600 gives 0.25. A zero
	/// max gives 0 instead of dividing.
	/// </summary>
	private void UpdateUISliderProperty(int idx, Property cur, Property max)
	{
		slidProperty[idx].value = ((max.hp == 0f) ? 0f : (cur.hp / max.hp));
		slidProperty[idx + 1].value = ((max.attack == 0f) ? 0f : (cur.attack / max.attack));
		slidProperty[idx + 2].value = ((max.pDef == 0f) ? 0f : (cur.pDef / max.pDef));
		slidProperty[idx + 3].value = ((max.mDef == 0f) ? 0f : (cur.mDef / max.mDef));
	}

	public void OnShowFromRideGroupListCell(RideGroupListCell c)
	{
		base.gameObject.SetActive(true);
		// Opens on the group's bRideLast ride.
		Data = c.bRideLast;
	}

	private void OnClickRideComCell(RideGroupListCell gc, RideComCell c)
	{
		Data = c.Data;
	}

	public void OnClickBtnClose()
	{
		base.gameObject.SetActive(false);
		rideController.OnHideRideDetail();
	}

	public void OnClickBtnEquipRide()
	{
		// Passes Data when this ride is not equipped and null when it is, then refreshes the
		// label.
		RideUpController.Instance.OnEquipBaseRide((!RideUpController.Instance.IsRideEquiped(data.id)) ? Data : null);
		UpdateUI();
	}

	public void OnClickBtnUpgrade()
	{
		User_ride uRide = DataPort.ride.GetUserRideId(data.id);
		// Below the cap it checks gold, then food, against the costs cached by UpdateUI. Only when
		// both are enough does it send Ride.LvUp; the reply refreshes stats, plays effects and
		// redraws.
		if ((int)uRide.lv < data.lvMax)
		{
			int num = costGold;
			int num2 = costFood;
			if (DataPort.user.data.gold < num)
			{
				DataPort.tip.ViewSys(Language.Get(12013), false);
			}
			else if (DataPort.user.data.food < num2)
			{
				DataPort.tip.ViewGetWayTo("food");
				DataPort.tip.ViewSys(Language.Get(30034), false);
			}
			else
			{
				JsonData jsonData = new JsonData();
				jsonData["rid"] = data.id;
				SocketController.api("Ride.LvUp", jsonData, delegate
				{
					RideUpController.Instance.UpdateProperty();
					RideUpController.Instance.PlayEffRideLvUp(uRide.rid);
					PlayEff();
					UpdateUI();
				});
			}
		}
		else if (!stoneEnough)
		{
			OpenBuyTip();
			DataPort.tip.ViewSys(Language.Get(30035), false);
		}
		else
		{
			JsonData jsonData2 = new JsonData();
			jsonData2["rid"] = data.id;
			SocketController.api("Ride.GrowUp", jsonData2, delegate
			{
				RideUpController.Instance.UpdateProperty();
				// nextRide is read from Data.nextId before Data is replaced below, so this order
				// matters.
				Base_ride nextRide = Singleton.Instance.DBH.SelectFirstDB<Base_ride>("base_ride", "id=" + Data.nextId);
				RideUpController.Instance.OnUpgradeRide(Data);
				// Shows the TipGetRide view with the next ride.
				UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipGetRide", ViewState.Show, nextRide, true, false, false, delegate
				{
				});
				Data = nextRide;
			});
		}
	}

	private void OpenBuyTip()
	{
		TipBuyVo tipBuyVo = new TipBuyVo();
		// The tip takes its name and text from the item row, but its final baseId and its price
		// come from the shop row whose award matches the item.
		Base_item baseData = Singleton.Instance.DBH.SelectFirstDB<Base_item>("base_item", "id=" + 1011);
		Base_shop baseData2 = Singleton.Instance.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + 1011 + "'");
		tipBuyVo.baseId = baseData.id;
		tipBuyVo.name = baseData.name;
		tipBuyVo.content = baseData.info;
		tipBuyVo.currency = Currency.Spar;
		tipBuyVo.originData = baseData;
		tipBuyVo.baseId = baseData2.id;
		tipBuyVo.price = baseData2.price;
		// After a purchase, UpdateUI recounts the stones.
		tipBuyVo.onSuccess = delegate
		{
			UpdateUI();
		};
		DataPort.tip.ViewBuy(tipBuyVo);
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	public void OnClickBtnBuyRide()
	{
		TipBuyVo tipBuyVo = new TipBuyVo();
		tipBuyVo.name = data.name;
		tipBuyVo.content = data.info;
		tipBuyVo.currency = Currency.Spar;
		tipBuyVo.originData = data;
		tipBuyVo.baseId = data.shopId;
		// A ride is bought as a fixed single quantity at its shop row's price.
		tipBuyVo.isChangeNum = false;
		Base_shop baseData = Singleton.Instance.DBH.GetBaseData<Base_shop>(data.shopId);
		tipBuyVo.price = baseData.price;
		tipBuyVo.onSuccess = delegate
		{
			UpdateUI();
		};
		DataPort.tip.ViewBuy(tipBuyVo);
		// Drops any pending delayed hide, then hides the skill tip at once.
		if (IsInvoking("OnHideSkillComCellTip"))
		{
			CancelInvoke("OnHideSkillComCellTip");
		}
		OnHideSkillComCellTip();
	}

	public void OnClickBtnFantasy()
	{
		// Loads the group row by groupId and hides the model, the fantasy button and the level
		// text while the fantasy panel is open.
		Base_ride_group rideGroup = Singleton.Instance.DBH.SelectFirstDB<Base_ride_group>("base_ride_group", "id=" + data.groupId);
		rideFantastyController.Data = rideGroup;
		rideFantastyController.gameObject.SetActive(true);
		SetModelRide(false);
	}

	private void PlayEff()
	{
		// Spawns the first effect prefab under the model, passing 3 to ObjectPoolManager.Spawn.
		ObjectPoolManager.Spawn(preEffRide[0], modelRide.transform, 3f);
	}

	/// <summary>
	/// Toggles the model, the fantasy button and the level text together.
	/// </summary>
	public void SetModelRide(bool value)
	{
		modelRide.gameObject.SetActive(value);
		btnFantasy.gameObject.SetActive(value);
		txtLv.gameObject.SetActive(value);
	}
}
