/*
 * Runs the recharge screen. Awake splits the charge catalogue into ordinary packages for a
 * scrolling table and two card entries (types 4 and 0) kept in static fields, and picks the card
 * sprites by currency. Start wires the table so each row's buy click reaches OnClickBuy. Every
 * purchase goes through VelvaRaSDK.pay with two callbacks, buy_t and buy_t2, which call a Recharge
 * server endpoint and then refresh the card layout through setOtherCard and show awards or a VIP
 * level-up view. CloseUI sets isClose before feeding buy_t a success message, so the server call
 * still runs but its UI reaction is skipped.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

public class Charge : MonoBehaviour
{
	public TableView tbView;
	public ChargeCell prefab;

	/// <summary>
	/// Rows of the table, indexed by the table's cell index; filled in Awake, so Start must run
	/// after Awake.
	/// </summary>
	List<Base_charge> bc = new List<Base_charge>();
	[SerializeField] VipLvView _vipLvView;
	[SerializeField] GameObject bottomGbj;
	[SerializeField] GameObject middleGbj;
	[SerializeField] GameObject cardExtreme;
	[SerializeField] GameObject cardMonth;
	[SerializeField] Button btnFirstCharge;
	[SerializeField] Image imgCardExtreme;
	[SerializeField] Image imgCardMonth;
	[SerializeField] Sprite[] sprCardExtreme;
	[SerializeField] Sprite[] sprCardMonth;
	/// <summary>
	/// VIP level recorded in Start; ShowChargeAwards compares against it to detect a level-up, then
	/// updates it.
	/// </summary>
	int vipOri;

	void Awake()
	{
		// Table rows exclude entries with showPos set and both card types (4 and 0), which have
		// their own panel.
		bc = DataPort.charge.GetListBaseCharge().FindAll(p => !p.showPos && p.type != 4 && p.type != 0);
		// Find returns null when no visible card of that type exists, so every later use checks
		// these static fields for null.
		cardExtremeC = DataPort.charge.GetListBaseCharge().Find(p => p.type == 4 && p.isShow == 1);
		cardMonthC = DataPort.charge.GetListBaseCharge().Find(p => p.type == 0 && p.isShow == 1);
		// Highest VIP index is the row count minus one, e.g. 11 rows in base_vip give vipMax 10.
		VipController.vipMax = Singleton.Instance.DBH.SelectDB<Base_vip>("base_vip", string.Empty, string.Empty).Count - 1;

		// Scaling X to 0 hides the first-charge button once getFirst is set; OnClickFirstCharge
		// repeats this check later.
		if (DataPort.user.data.getFirst)
			btnFirstCharge.gameObject.transform.SetLocalScaleX(0);

		VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_OpenCharge);

		// The extreme card's currency picks the same index for both card sprites; an unknown
		// currency or a missing extreme card leaves the sprites as they are.
		switch (cardExtremeC != null ? cardExtremeC.currency : null)
		{
			case "USD":
				imgCardExtreme.sprite = sprCardExtreme [0];
				imgCardMonth.sprite = sprCardMonth[0];
				break;
			case "TWD":
				imgCardExtreme.sprite = sprCardExtreme [1];
				imgCardMonth.sprite = sprCardMonth[1];
				break;
			case "HKD":
				imgCardExtreme.sprite = sprCardExtreme [2];
				imgCardMonth.sprite = sprCardMonth[2];
				break;
		}
	}

	void Start()
	{
		// Row count is captured once, so the table does not follow later changes to bc.
		int Num = bc.Count;

		tbView.delegateNumberOfCells = (TableView t) =>
		{
			return Num;
		};
		tbView.delegateSizeOfIndex = (TableView t, int i) =>
		{
			return 160;
		};
		// Cells come from the table's reuse queue; the buy callback is attached only when a cell
		// is first instantiated, and reused cells keep theirs. Each call rebinds the cell to
		// bc[i].
		tbView.delegateTransformOfIndex = (TableView t, int i) =>
		{
			RectTransform rt = t.DequeueReusabelCell(i);
			ChargeCell cell;
			if (rt == null)
			{
				cell = Instantiate<ChargeCell>(prefab);
				rt = cell.GetComponent<RectTransform>();
				cell.func = (Base_charge bch) =>
				{
					OnClickBuy(bch);
				};
			}
			else
			{
				cell = rt.GetComponent<ChargeCell>();
			}
			cell.BaseCharge = bc[i];
			return rt;
		};
		tbView.ReloadData();

		setOtherCard();
		vipOri = DataPort.vip.VipLv();
	}

	/// <summary>
	/// Set by CloseUI and cleared on enable; buy_t's server callback returns early while it is set.
	/// </summary>
	bool isClose = false;

	void OnEnable()
	{
		isClose = false;
	}

	void ShowChargeAwards(string awards)
	{
		DataPort.tip.ViewAwardList(awards, (GameObject o) =>
		{
		});
		if (vipOri != DataPort.vip.VipLv())
		{
			Base_vip v = DataPort.vip.SelectFirstBase(0);
			// CloseUI is passed as the load callback so a listener can be attached to the level-up
			// view once it exists.
			UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "VIPLvUpSucceed", ViewState.Show, v, true, false, false, CloseUI);
			vipOri = DataPort.vip.VipLv();
		}
	}

	void CloseUI(GameObject go)
	{
		UIView uiv = go.GetComponent<UIView>();
		// The listener fires after the view enters state index 1 and reopens titleRecevie.
		uiv.stateTransform[1].callAfterEnterState.AddListener(delegate
		{
            DataPort.titleRecevie.Open();
            DataPort.titleRecevie.NextStep();
		});
	}

	//回调函数
	void OnClickBuy(Base_charge bc = null)
	{
		// curBc is stored so buy_t's later callback can tell which product was bought.
		curBc = bc;
		VelvaRaSDK.Instance.pay(curBc.id, bc.fpid.ToString(), bc.price.ToString(), bc.info, bc.name, buy_t, buy_t2);


	}

	void buy_t(string msg)
	{
		DataPort.titleRecevie.Close();
		JsonData jsons = JsonMapper.ToObject(msg);
		// Only a "code" of "0" continues; any other code does nothing.
		if ((string)jsons["code"] == "0")
		{
			SocketController.api("Recharge.execute", null, obj =>
			{
				if (obj.Contains("ok"))
				{
					if (isClose)
						return;

					setOtherCard();
					// Card purchases show a confirmation whose button leads to onEnter; other
					// purchases show the awards from "addWards" if present.
					if (cardExtremeC != null && curBc.id == cardExtremeC.id)
					{
						DataPort.tip.ViewAnswer(Language.Get(40005), delegate
						{
							onEnter();
						});
					}
					else if (cardMonthC != null && curBc.id == cardMonthC.id)
					{
						DataPort.tip.ViewAnswer(Language.Get(40006), delegate
						{
							onEnter();
						});
					}
					else if (obj.Contains("addWards"))
					{
						ShowChargeAwards((string)obj["addWards"]);
					}
				}
			}, true);
		}
		else
		{
		}
	}

	/// <summary>
	/// Static, so they are shared by every Charge instance and replaced on each Awake.
	/// </summary>
	public static Base_charge cardExtremeC;
	public static Base_charge cardMonthC;

	void buy_t2(bool b, int id)
	{
		DataPort.titleRecevie.Close();
		// The server is called only when b is false; the product id picks the endpoint: extreme
		// card, month card, or the generic RMB recharge.
		if (!b)
		{
			JsonData k = new JsonData();
			k["id"] = id;
			if (cardExtremeC != null && id == cardExtremeC.id)
			{
				SocketController.api("Recharge.RechargeExtremeCard", k, obj =>
				{
					setOtherCard();
					DataPort.tip.ViewAnswer(Language.Get(40005), delegate
					{
						onEnter();
					});
				}, true);
			}
			else if (cardMonthC != null && id == cardMonthC.id)
			{
				SocketController.api("Recharge.RechargeMonthCard", k, obj =>
				{
					setOtherCard();
					DataPort.tip.ViewAnswer(Language.Get(40006), delegate
					{
						onEnter();
					});
				}, true);
			}
			else
			{
				SocketController.api("Recharge.RechargeRMB", k, obj =>
				{
					setOtherCard();
					ShowChargeAwards((string)obj["addWards"]);
				}, true);
			}
		}
	}

	/// <summary>
	/// Resizes the card panels from ownership. Neither card configured: middle hidden, middle
	/// height 310, bottom 830. Both owned (daysNum &gt; 0 and isBuyExtreme): middle hidden, bottom
	/// 830. Only one owned: that card is hidden, middle 160, bottom 660. Neither owned: middle 310,
	/// bottom 500.
	/// </summary>
	void setOtherCard()
	{
		float sizeY = 500;
		float sizeY2 = 310;
		if (cardExtremeC == null && cardMonthC == null)
		{
			middleGbj.SetActive(false);
			sizeY = 830;
			middleGbj.GetComponent<RectTransform>().sizeDelta = new Vector2(middleGbj.GetComponent<RectTransform>().rect.width , sizeY2);
		}
		else if (DataPort.chargeCard.userChargeCard.daysNum > 0 && DataPort.chargeCard.userChargeCard.isBuyExtreme)
		{
			middleGbj.SetActive(false);
			sizeY = 830;
		}
		else
		{
			if (DataPort.chargeCard.userChargeCard.daysNum > 0)
			{
				cardMonth.SetActive(false);
				sizeY2 = 160;
				sizeY = 660;
			}
			else if (DataPort.chargeCard.userChargeCard.isBuyExtreme)
			{
				cardExtreme.SetActive(false);
				sizeY2 = 160;
				sizeY = 660;
			}
			middleGbj.GetComponent<RectTransform>().sizeDelta = new Vector2(middleGbj.GetComponent<RectTransform>().rect.width , sizeY2);
		}
		bottomGbj.GetComponent<RectTransform>().sizeDelta = new Vector2(bottomGbj.GetComponent<RectTransform>().rect.width , sizeY);
		_vipLvView.UpdateVipLv();
	}

	public void RechargeExtremeCard()
	{
		// Purchases are blocked with a system tip when GameConfig.canCharge is false;
		// ChargeCell.getSpar uses the same check.
		if (!GameConfig.canCharge)
		{
			DataPort.tip.ViewSys(Language.Get(40007), false);
			return;
		}

		// If the extreme card is not configured, cardExtremeC is null and nothing is bought.
		if (cardExtremeC == null)
			return;
		curBc = cardExtremeC;
		VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid.ToString(), curBc.price.ToString(), curBc.info, curBc.name, buy_t, buy_t2);
	}

	public void RechargeMonthCard()
	{
		if (!GameConfig.canCharge)
		{
			DataPort.tip.ViewSys(Language.Get(40007), false);
			return;
		}

		if (cardMonthC == null)
			return;
		curBc = cardMonthC;
		VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid.ToString(), curBc.price.ToString(), curBc.info, curBc.name, buy_t, buy_t2);
	}

	private void onEnter()
	{
		// Closes this screen first, then opens the Mission view on its daily tab.
		CloseUI();
		MainController.OpenUI("Mission", null, MissionController.Type_Day, false);
	}
	public void OnClickVIP()
	{
		CloseUI();
		MainController.OpenUI("VIP");
	}

	UIView uiView;

	public void OnClickFirstCharge()
	{
		MainController.OpenUI("FirstRecharge", null, null, false, false, (GameObject o) =>
		{
			// uiView is cached so the listener is added only once, even if the first-charge view
			// is opened again.
			if (uiView == null)
			{
				uiView = o.GetComponent<UIView>();
				uiView.stateTransform[1].callAfterEnterState.AddListener(delegate {
					if (DataPort.user.data.getFirst)
						btnFirstCharge.gameObject.transform.SetLocalScaleX(0);
				});
			}
		});
	}

	/// <summary>
	/// The synthetic success message runs buy_t's server call; because isClose is already true, its
	/// UI reaction is skipped.
	/// </summary>
	public void CloseUI()
	{
		isClose = true;
		JsonData s = new JsonData();
		s["code"] = "0";
		buy_t(s.ToJson());
		MainController.CloseUI("Charge");
	}

	Base_charge curBc;

	/// <summary>
	/// Reopens titleRecevie whenever this screen is destroyed.
	/// </summary>
	void OnDestroy()
	{
        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
	}
}
