/*
 * Runs a purchase confirmation dialog. OnBeforeEnter takes a TipBuyVo from UIViewPipeline, and
 * Reset fills in the name, content, currency icon, quantity controls and item cell. The quantity
 * num stays between 1 and 99 and drives the displayed total. OnEnter checks the user's balance in
 * the chosen currency, then sends the matching server request. On a successful reply BuySuccess
 * destroys the dialog and runs onSuccess, and the award list may be shown; OnCancel hides the
 * dialog and runs onCancel.
 */
using System;
using UnityEngine;
using Unity.Linq;
using UnityEngine.UI;
using LitJson;

public class TipBuyVo
{
	public string name = string.Empty;
	public string content = string.Empty;
	public Currency currency = Currency.Spar;
	public float price;
	public Action onCancel;
	public Action onSuccess;
	public object originData;
	public bool isChangeNum = true;
	public int num;
	public int baseId;
	public int tableType = 2;
	public bool showAwardList = true;
}

public class TipBuy : MonoBehaviour
{
	[SerializeField] private LanguageLabel txt_group;
	[SerializeField] private Image img_hot;
	[SerializeField] private GameObject cellPArent;
	[SerializeField] private LanguageLabel txtName;
	[SerializeField] private LanguageLabel txtContent;
	[SerializeField] private Text txtPrice;
	[SerializeField] private Text txtNum;
	[SerializeField] private Image imgCurrency;
	[SerializeField] private Sprite[] listCurrency;
	[SerializeField] private Button btnCancel;
	[SerializeField] private Button btnEnter;
	[SerializeField] private Image btn_subDisable, btn_addDisable;
	[SerializeField] private Button btnSub;
	[SerializeField] private Button btnAdd;
	[SerializeField] private Button btn_min;
	[SerializeField] private Button btn_max;
	//欲購商品的單一Cell
	private CommonCell cell;
	private int num = 1;
	TipBuyVo tipVo;


	void Awake()
	{
		btn_subDisable.gameObject.SetActive(false);
		btn_addDisable.gameObject.SetActive(false);
		txt_group.gameObject.SetActive(false);
		img_hot.gameObject.SetActive(false);
	}

	private Sprite currencySpr(int id)
	{
		// Sprite order in listCurrency is gold, spar, point, pump; an index past the end of the
		// array yields null.
		if (listCurrency.Length > id)
		{
			return listCurrency[id];
		}

		return null;
	}

	private Sprite sparSpr { get { return currencySpr(1); } }
	private Sprite goldSpr { get { return currencySpr(0); } }
	private Sprite pointSpr { get { return currencySpr(2); } }

	public void OnBeforeEnter()
	{
		var vo = UIViewPipeline.Get("TipBuy") as TipBuyVo;
		Reset(vo);
	}

	void Reset(TipBuyVo vo)
	{
		tipVo = vo;
		txtName.text = vo.name;
		txtContent.text = vo.content;


		btnSub.gameObject.SetActive(vo.isChangeNum);
		btnAdd.gameObject.SetActive(vo.isChangeNum);
		btn_min.gameObject.SetActive(vo.isChangeNum);
		btn_max.gameObject.SetActive(vo.isChangeNum);


		switch (vo.currency)
		{
			case Currency.Gold:
				imgCurrency.sprite = goldSpr;
				break;
			case Currency.Spar:
				imgCurrency.sprite = sparSpr;
				break;
			case Currency.Point:
				imgCurrency.sprite = pointSpr;
				break;
			case Currency.Pump:
				imgCurrency.sprite = currencySpr(3);
				break;
			default:
				break;
		}

		UpdataNum();
		ResetItem();
	}

	//重設cell圖示
	void ResetItem()
	{
		if (!cell)
		{
			cell = CommonCell.Create(cellPArent.transform);
		}
		else if (cell)
		{
			cell.Clear();
		}

		// Exact type check: data already in CommonCellData form is used as is and anything else is
		// wrapped, so originData must not be null.
		if (tipVo.originData.GetType() == typeof(CommonCellData))
			cell.Data = (CommonCellData)tipVo.originData;
		else
			cell.Data = new CommonCellData(tipVo.originData);
	}

	void UpdataNum()
	{
		txtNum.text = num.ToString();
		// The total is unit price times quantity with no decimals, e.g. 1200 × 3 shows 3,600 in an
		// English culture.
		txtPrice.text = (tipVo.price * num).ToString("N0");
	}

	//取消或關閉按鈕
	public void OnCancel()
	{
		UIViewSwitcher.SetState("TipBuy", ViewState.Hide, null, false, false, false);
		if (tipVo.onCancel != null)
		{
			tipVo.onCancel();
		}
	}

	//檢查金額是否足夠購買
	public bool CheckMoney()
	{
		// Only gold and spar are compared here, and any other currency returns false. A spar
		// shortfall also offers to open the Charge view.
		switch (tipVo.currency)
		{
			case Currency.Gold:
				return DataPort.user.data.gold >= tipVo.price * num;
			case Currency.Spar:
				var b = DataPort.user.data.spar >= tipVo.price * num;
				if (!b)
				{
					DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
					{
						if (CardAnimManager_TW.instance)
						{
							CardAnimManager_TW.instance.Close();
						}

						MainController.OpenUI("Charge");
					});
				}

				return b;
			case Currency.Point:
				break;
		}

		return false;
	}

	//確認按鈕
	public void OnEnter()
	{
		// Stored before the checks so that the request payloads below read the chosen quantity.
		tipVo.num = num;

		switch (tipVo.currency)
		{
			case Currency.Gold:
				if (DataPort.user.data.gold < tipVo.price * num)
				{
					DataPort.tip.ViewSys(Language.Get(65), false);
					return;
				}
				break;
			case Currency.Spar:
				if (DataPort.user.data.spar < tipVo.price * num)
				{
					DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
					{
						if (CardAnimManager_TW.instance)
						{
							CardAnimManager_TW.instance.Close();
						}

						MainController.OpenUI("Charge");
					});

					return;
				}

				break;
			case Currency.Point:
				if (DataPort.user.data.point < tipVo.price * num)
				{
					DataPort.tip.ViewSys(Language.Get(186), false);
					return;
				}

				break;
			case Currency.Pump:
				if (DataPort.user.data.pumpScore < tipVo.price * num)
				{
					DataPort.tip.ViewSys(Language.Get(50043), false);
					return;
				}

				break;
		}

		// Point and pump each use their own endpoint, and pump sends only the id. Other currencies
		// buy through Item.BuyItem with the quantity and tableType.
		if (tipVo.currency == Currency.Point)
		{
			JsonData js = new JsonData();
			js["gid"] = tipVo.baseId;
			js["num"] = tipVo.num;
			SocketController.api("Point.BuyGoods", js, (JsonData data) =>
			{
				// Destroy takes effect at the end of the frame, so the rest of this callback still
				// runs and can read tipVo.
				BuySuccess();
				if (tipVo.showAwardList)
				{
					DataPort.tip.ViewAwardList(data["addWards"].ToString());
				}
			}, true);
		}
		else if (tipVo.currency == Currency.Pump)
		{
			JsonData js = new JsonData();
			js["id"] = tipVo.baseId;
			SocketController.api("BoxPump.exchange", js, (JsonData data) =>
			{
				BuySuccess();
				if (tipVo.showAwardList)
				{
					DataPort.tip.ViewAwardList(data["addWards"].ToString());
				}
			}, true);
		}
		else
		{
			JsonData js = new JsonData();
			js["iid"] = tipVo.baseId;
			js["num"] = tipVo.num;
			js["tableType"] = tipVo.tableType;
			SocketController.api("Item.BuyItem", js, (JsonData data) =>
			{
				BuySuccess();
				if (tipVo.showAwardList)
				{
					DataPort.tip.ViewAwardList(data["addWards"].ToString());
				}

				if (MainTop.instances)
				{
					MainTop.instances.upDataUI();
				}
			}, true);
		}
	}

	public void OnUpdataNum(bool add) //增加或減少數量
	{
		if (@add)
		{
			if (num < 99)
			{
				num += 1;
			}
		}
		else
		{
			// Decrements, then floors at 1, so subtracting from 1 stays at 1.
			num = Math.Max(1, num -= 1);
		}

		UpdataNum();
	}

	public void OnClickMaxMin(bool isAdd)
	{
		num = getNumFormat(num, isAdd);
		UpdataNum();
	}

	/// <summary>
	/// Steps to the next or previous multiple of ten and clamps to 1..99. Adding turns 37 into 40
	/// and 40 into 50; subtracting turns 37 into 30 and 40 into 30. Adding from 95 gives 99, and
	/// subtracting from 5 gives 1.
	/// </summary>
	int getNumFormat(int _num, bool _isAdd)
	{
		var result = 0;
		if (_isAdd)
		{
			result = _num % 10;
			result = _num - result + 10;
		}
		else
		{
			result = _num % 10;
			result = result == 0 ? _num - 10 : _num - result;
		}

		if (result > 99)
		{
			result = 99;
		}

		if (result < 1)
		{
			result = 1;
		}

		return result;
	}

	void BuySuccess()
	{
		Destroy(gameObject);
		if (tipVo.onSuccess != null)
		{
			tipVo.onSuccess();
		}
	}

	void OnDestroy()
	{
		// Releases the item cell whenever the dialog is destroyed, including after BuySuccess.
		if (cell)
		{
			cell.Clear();
		}

		cell = null;
	}
}
