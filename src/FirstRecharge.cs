/*
 * Drives the first-recharge popup. Awake picks charge entries by type: 4 and 0 for the two cards,
 * and 5 for the third, falling back to the cheapest entry. It also picks the card art by currency.
 * Start builds one award cell per comma-separated entry and sets the button and card section from
 * the user's first-charge and total-charge state. Purchases go through VelvaRaSDK.Instance.pay,
 * and its two callbacks report to the server and refresh the view. The static card fields are
 * reset in OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System;

/// <summary>
/// 暂时修改为首充界面
/// </summary>
public class FirstRecharge : MonoBehaviour
{
	[SerializeField] private Text txt_btnName;
	[SerializeField] private Button btn_get;
	[SerializeField] private GameObject view;
	[SerializeField] private GameObject cellParentRES;
	private List<GameObject> listObj;
	public static FirstRecharge instances;
	public static Base_charge cardExtremeC;
	public static Base_charge cardMonthC;
    public static Base_charge cardSixC;

    #region 卡片礼包
    [SerializeField] private RectTransform rectBg;
	[SerializeField] private GameObject obj_charge;
	[SerializeField] private Image imgCardExtreme;
	[SerializeField] private Image imgCardMonth;
    [SerializeField] private Sprite[] sprCardExtreme;
    [SerializeField] private Sprite[] sprCardMonth;
    [SerializeField] private Text txt_basic;
	private Base_charge curBc;
	private List<Base_charge> bc = new List<Base_charge>();
	#endregion

	private bool isClose = false;
	int vipOri;


    void Awake()
	{
		bc = DataPort.charge.GetListBaseCharge().FindAll(p => { return !p.showPos&&p.type != 4 && p.type != 0; });

		cardExtremeC = DataPort.charge.GetListBaseCharge().Find(p => { return p.type == 4; });
		cardMonthC = DataPort.charge.GetListBaseCharge().Find(p => { return p.type == 0; });
        cardSixC = DataPort.charge.GetListBaseCharge().Find(p => { return p.type == 5; });

        // Without a type 5 entry, the list is sorted by ascending price and the cheapest entry is
        // taken; for example, prices 30, 6 and 98 give the entry priced 6.
        if (cardSixC == null)
        {
			List<Base_charge> cList = DataPort.charge.GetListBaseCharge();
			cList.Sort((Base_charge x, Base_charge y) => { return x.price.CompareTo(y.price); });
            cardSixC = cList[0];
        }
        // Sprite index 0, 1 and 2 follow USD, TWD and HKD; any other currency keeps the sprites
        // already set.
        switch (cardExtremeC.currency)
		{
			case "USD": imgCardExtreme.sprite = sprCardExtreme[0]; imgCardMonth.sprite = sprCardMonth[0]; break;
			case "TWD": imgCardExtreme.sprite = sprCardExtreme[1]; imgCardMonth.sprite = sprCardMonth[1]; break;
			case "HKD": imgCardExtreme.sprite = sprCardExtreme[2]; imgCardMonth.sprite = sprCardMonth[2]; break;
			default: break;
		}
        if (cardSixC != null)
        {
            // N0 formats the amount with group separators and no decimals, so 6000 shows as 6,000
            // in a culture that uses commas.
            txt_basic.text = Language.Get(198, cardSixC.spar.ToString("N0"));
        }
        else
        {
            txt_basic.text = Language.Get(193);
        }
    }
    void Start()
	{
		// instances is set in Start, so it is still null during Awake; OnDestroy clears it again.
		instances = this;
		string awards = DataPort.firstCharge.award;
		display(awards);
	}

	public void OnBeforeEnter()
	{
	
	}

	void display(string awards)
	{
		// Empty pieces are dropped, so a trailing or doubled comma adds no cell.
		string[] awardList = awards.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

		updataUI();
		setContent(awardList);
	}

	void updataUI()
	{
		try
		{
			// There are three states. If the first charge was already claimed, the button is
			// greyed and disabled. If the user has charged but not claimed, the button claims. If
			// the user never charged, the card offers are shown. Exceptions are swallowed and
			// leave the UI as it was.
			if (DataPort.user.data.getFirst)   // 包括超级月卡了
			{
				btn_get.interactable = false;
				Func.SetGrey(btn_get.gameObject, true, true, true);
				txt_btnName.text = Language.Get(15);
			
				SetCardDisplay(false);
			}
			else
			{
				if (DataPort.user.data.totalCharge > 0)
				{
					txt_btnName.text = Language.Get(5);
					SetCardDisplay(false);
				}
				else
				{
					txt_btnName.text = Language.Get(40012);
					SetCardDisplay(true);
				}
			}
		}
		catch (Exception)
		{
			
		}
	}

	void SetCardDisplay(bool value)
	{
		obj_charge.SetActive(value);
		// The background is 907 tall with the card section and 653 without it.
		rectBg.SetHeight(value ? 907 : 653);
	}
	void setContent(string[] awardList)
	{
		if (awardList == null)
		{
			return;
		}
		listObj = new List<GameObject>();
		for (int i = 0; i < awardList.Length; i++)
		{
			// Each award gets its own clone of the template; listObj keeps the clones so OnDestroy
			// can clear their cells.
			GameObject obj = Instantiate(cellParentRES);
			obj.SetActive(true);
			obj.transform.SetParent(view.transform, false);
			CommonCell c = CommonCell.Create(obj.transform, awardList[i]);

			listObj.Add(obj);
		}
	}
	public void OnClickRecharge()
	{

		if (DataPort.user.data.getFirst)   // 包括超级月卡了
		{
			DataPort.tip.ViewSys(Language.Get(40013));
		}
		else
		{
			// This asks the server for the award; CBSever closes the popup and shows the awards
			// only when the reply holds firstChargeAward.
			if (DataPort.user.data.totalCharge > 0)
			{
				DataPort.firstCharge.getAwardToSever(CBSever);
			}
			else
			{
				OnClickClose();
				MainController.OpenUI("Charge", null, null, false, false, null);
			}
		}
	}
	void CBSever(JsonData data)
	{
		if (data.Contains("firstChargeAward"))
		{
			OnClickClose();
			string awards = data["firstChargeAward"].ToString();
			DataPort.tip.ViewAwardList(awards);
		}
	}
	public void OnClickClose()
	{
		MainController.CloseUI("FirstRecharge");
	}
	void OnDestroy()
	{
		if (listObj != null)
		{
			for (int i = 0; i < listObj.Count; i++)
			{
				listObj[i].GetComponentInChildren<CommonCell>().Clear();
			}
			listObj.Clear();
			listObj = null;
		}
		instances = null;
		cardExtremeC = null;
		cardMonthC = null;
		cardSixC = null;
	}

	#region 限时充值
	public void RechargeExtremeCard()
	{
		if (GameConfig.canCharge == false)
		{
			DataPort.tip.ViewSys(Language.Get(40014));
			return;
		}
		curBc = cardExtremeC;
		// curBc remembers which entry is being paid for; buy_t compares its id with the card
		// entries to choose the follow-up message.
		VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid.ToString(), curBc.price.ToString(), curBc.info,
			curBc.name, buy_t, buy_t2);
	}
	public void RechargeMonthCard()
	{
		if (GameConfig.canCharge == false)
		{
			DataPort.tip.ViewSys(Language.Get(40014));
			return;
		}
		curBc = cardMonthC;
		VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid.ToString(), curBc.price.ToString(), curBc.info,
			curBc.name, buy_t, buy_t2);
	}
    public void RechargeSixCard()
    {
        if (GameConfig.canCharge == false)
        {
            DataPort.tip.ViewSys(Language.Get(40014));
            return;
        }
        curBc = cardSixC;
        VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid.ToString(), curBc.price.ToString(), curBc.info,
            curBc.name, buy_t, buy_t2);
    }
    private void buy_t(string msg)
	{
        DataPort.titleRecevie.Close();
        JsonData obj1 = JsonMapper.ToObject(msg);

		// Only a code of "0" in the SDK reply leads to Recharge.execute; any other code ends here,
		// with titleRecevie already closed.
		if ((string)obj1["code"] == "0")
		{
			SocketController.api("Recharge.execute", null, obj =>
			{
				if (isClose == false)
				{
					UpdateUI();
					if (curBc.id == cardExtremeC.id)
					{
						DataPort.tip.ViewAnswer(Language.Get(40015), onEnter);
					}
					else if (curBc.id == cardMonthC.id)
					{
						DataPort.tip.ViewAnswer(Language.Get(40016), onEnter);
					}
					else if (obj.Contains("addWards"))
					{
						ShowChargeAwards((string)obj["addWards"]);
					}
				}

			});
		}
	}
    void onEnter()
    {
        MainController.OpenUI("Mission", null, MissionController.Type_Day, false, false, null);
    }

	void ShowChargeAwards(string awards)
	{
		DataPort.tip.ViewAwardList(awards,(go)=> {
		});
        // vipOri starts at 0 and changes only here. Any VIP level that differs from the stored one
        // opens VIPLvUpSucceed once and then stores the new level.
        if (vipOri != DataPort.vip.VipLv())
        {
            Base_vip oldVip = DataPort.vip.SelectFirstBase(0);//VIPLv是当前等级 1级才会出进度条 从0级开始解锁
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "VIPLvUpSucceed", ViewState.Show, oldVip, true, false, false, CloseUI, false);
            vipOri = DataPort.vip.VipLv();
        }
    }

	void CloseUI(GameObject go)
	{
		UIView view = go.GetComponent<UIView>();
		// titleRecevie is reopened and advanced only after the level-up view finishes entering its
		// second state.
		view.stateTransform[1].callAfterEnterState.AddListener(() =>
		{
			DataPort.titleRecevie.Open();
			DataPort.titleRecevie.NextStep();
		});

	}

    private void buy_t2(bool b,int id)
	{
		// This runs only when b is false. The id picks the server call: the two card ids each have
		// their own call, while the third card and every other id use Recharge.RechargeRMB.
		if (b == false)
		{
            DataPort.titleRecevie.Close();
            JsonData info = new JsonData();
			info["id"] = id;
			if (id == cardExtremeC.id)
			{
				SocketController.api("Recharge.RechargeExtremeCard", info
					, obj =>
					{
						UpdateUI();
						DataPort.tip.ViewAnswer(Language.Get(40015), onEnter);
					});
			}
			else if (id == cardMonthC.id)
			{
				SocketController.api("Recharge.RechargeMonthCard", info
					, obj =>
					{
                        UpdateUI();
                        DataPort.tip.ViewAnswer(Language.Get(40016), onEnter);
					});
			}
            else if (id == cardSixC.id)
            {
                SocketController.api("Recharge.RechargeRMB", info
                    , obj =>
                    {
                        UpdateUI();
                        if (obj.Contains("addWards"))
                        {
                            ShowChargeAwards((string)obj["addWards"]);
                        }                      
                    });

            }
            else
            {
				SocketController.api("Recharge.RechargeRMB", info
					, obj =>
					{
                        UpdateUI();
                        ShowChargeAwards((string)obj["addWards"]);
					});

            }
		}
	}
	#endregion

	void UpdateUI()
	{
		updataUI();
	}
}
