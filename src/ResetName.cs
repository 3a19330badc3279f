/*
 * Runs the dialog for choosing a first name or changing an existing one. OnBeforeEnter or the
 * static Open picks the mode, init or reset, and setShow shows the matching panel and loads name
 * parts and banned words from the local database on first use. In init mode a tween fades the tip
 * in and then fills the field with a random name, and a button rerolls it. Confirm checks the
 * required item, then length and banned words, before sending Main.ResetName, and the reply
 * decides which tip is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using System;

public class ResetName : MonoBehaviour
{
	[SerializeField]
	private InputField initName;
	public GameObject initObj;
	public GameObject initBtn;
	[SerializeField]
	private InputField resetName;
	public GameObject resetObj;
	public GameObject resetBtn;
	public RectTransform rankBtn;
	public RectTransform BG;
	[SerializeField]
	private CanvasGroup tip;
	[SerializeField]
	private Text txtNum;
	[SerializeField]
	private Text txtTip;

	List<string> name1 = new List<string>();
	List<string> name2 = new List<string>();
	List<string> name3 = new List<string>();
	private List<Base_name> names;
	private List<Base_name_filter> filters;
	private bool isInit;
	int nameCount1;
	int nameCount2;
	int nameCount3;
	// Use this for initialization
	void Start()
	{
		if (DataPort.user.data.lv >= 30)
		{
			txtTip.gameObject.SetActive(false);
		}
	}

	private void open(bool isInit)
	{
		if (isInit)
		{
			init();
		}
		else
		{
			reset();
		}
	}

	public void OnBeforeEnter()
	{
		bool open = false;

		// Only the exact string init selects init mode; a missing value, any other string or a
		// non-string object opens reset mode.
		object _object = UIViewPipeline.Get("ResetName");
		if (_object != null && _object.GetType() == typeof(string))
		{
			string info = _object.ToString();
			if (info == "init")
			{
				open = true;
			}
			else
			{
				open = false;
			}
		}

		// Below level 30 the count shows X0, otherwise X1; checkItem requires item 1044 only from
		// level 30 on, and only in reset mode.
		if (DataPort.user.data.lv < 30)
		{
			txtNum.text = "X0";
		}
		else
		{
			txtNum.text = "X1";
		}

		this.open(open);

	}


	private void init()
	{
		setShow(true);

		// Stopping the named tween first means that reopening the dialog does not leave two fades
		// running at once.
		iTween.StopByName("ResetNameAction");

		Hashtable ht = new Hashtable();
		ht.Add("name", "ResetNameAction");
		ht.Add("time", 0.3f);
		ht.Add("from", 0f);
		ht.Add("to", 1f);
		ht.Add("onupdate", (Action<float>)((float value) =>
		{
			this.tip.alpha = value;
			// As value goes from 0 to 1 the tip moves from y 100 down to 0; for example, value
			// 0.25 gives y 75.
			this.tip.rectTransform().SetLocalPositionY(100.0f * (1.0f - value));
		}));
		ht.Add("oncomplete", (Action)(() =>
		{
			setRankName(initName);
		}));
		// The tween is attached to the scene object named God(Clone) rather than to this dialog.
		iTween.ValueTo(GameObject.Find("God(Clone)").gameObject, ht);
	}

	private void reset()
	{
		setShow(false);

		this.tip.gameObject.transform.SetLocalPositionY(15.0f);
		this.tip.alpha = 1;
	}


	private void setShow(bool _isInit)
	{
		isInit = _isInit;
		initObj.SetActive(isInit);
		resetObj.SetActive(!isInit);
		// names doubles as the loaded flag, so the two table reads and SetNames run once per
		// component.
		if (names == null)
		{
			names = Singleton.Instance.DBH.SelectDB<Base_name>("base_name");
			filters = Singleton.Instance.DBH.SelectDB<Base_name_filter>("base_name_filter");
			SetNames();
		}
	}

	/// <summary>
	/// Entries equal to none are skipped, so each list can be shorter than the table; the counts
	/// cache the list sizes for GetRankName.
	/// </summary>
	private void SetNames()
	{
		for (int i = 0, len = names.Count; i < len; i++)
		{
			if (!names[i].name1.Equals("none"))
			{
				name1.Add(names[i].name1);
			}
			if (!names[i].name2.Equals("none"))
			{
				name2.Add(names[i].name2);
			}
			if (!names[i].name3.Equals("none"))
			{
				name3.Add(names[i].name3);
			}
		}
		nameCount1 = name1.Count;
		nameCount2 = name2.Count;
		nameCount3 = name3.Count;
	}


	private string GetRankName()
	{

		string curName = string.Empty;
		// roleId 1001 joins a name2 part and a name1 part, and every other role uses name3 then
		// name1. Each pick seeds a new Random from a fresh Guid's hash, and the upper bound of
		// Next is exclusive, so indexes run from 0 to count minus 1.
		if (DataPort.user.data.roleId == 1001)
		{
			curName = name2[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount2)] +
				   name1[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
		}
		else
		{
			curName = name3[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount3)] +
					name1[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
		}
		return curName;
	}

	private void setRankName(InputField _txt)
	{
		string curName = GetRankName();
		// Rerolls until the name contains no filter word; the loop has no retry limit and ends
		// only when a combination passes.
		while (IsTextHasSensitiveKeyWord(curName))
		{
			curName = GetRankName();
		}
		_txt.text = curName;
	}

	private bool IsTextHasSensitiveKeyWord(string name)
	{
		bool ret = false;
		for (int i = 0, len = filters.Count; i < len; i++)
		{

			// A filter word matches anywhere inside the name, not only as a whole word.
			if (name.IndexOf(filters[i].fname) != -1)
			{
				ret = true;
				break;
			}
		}
		return ret;
	}

	private bool checkFilters(InputField _txt)
	{
		bool result = true;
		// The length from Func.GetLength must be 3 to 20 inclusive. Both checks run, so a name
		// that is too short and also holds a filter word shows two tips in a row.
		int len = Func.GetLength(_txt.text);
		if (len < 3 || len > 20)
		{
			result = false;
			showTip(0);
		}
		if (IsTextHasSensitiveKeyWord(_txt.text))
		{
			result = false;
			showTip(1);
		}
		return result;
	}

	private bool checkItem()
	{
		bool result = true;
		// Only reset mode at level 30 or above needs item 1044 in the bag.
		if (!isInit && DataPort.user.data.lv >= 30 && DataPort.item.GetUserBag(1044) == null)
		{
			result = false;
			showTip(4);
		}
		return result;
	}

	public void onClickRank()
	{
		if (isInit)
		{
			setRankName(initName);
		}
		else
		{
			setRankName(resetName);
		}
	}

	public void onClickCancel()
	{
		DestroyDialog();
	}

	void DestroyDialog()
	{
		MainController.CloseUIToView("ResetName", true, true, false);
	}

	public void onClickSure()
	{
		if (checkItem())
		{
			if (checkFilters(isInit ? initName : resetName))
			{
				JsonData cbData = new JsonData();
				// isInit is sent as 1 or 0, together with the text of the field for the current
				// mode.
				cbData["isInit"] = isInit ? 1 : 0;
				cbData["rename"] = isInit ? initName.text : resetName.text;
				SocketController.api("Main.ResetName", cbData, CBHandler, true);
			}
		}
	}

	void CBHandler(JsonData obj)
	{
		// An error value is parsed as a tip code, so the server's number selects a case in
		// showTip; a rename key means success and closes the dialog; any other reply shows tip 3.
		if (obj.Keys.Contains("ResetNameErr"))
		{
			showTip(int.Parse((string)obj["ResetNameErr"]));
		}
		else if (obj.Keys.Contains("rename"))
		{
			showTip(-1);
			DestroyDialog();
		}
		else
		{
			showTip(3);
		}
	}

	void showTip(int key)
	{
		string text = string.Empty;
		// Case 4 also opens a purchase tip for item 1044 using its shop row; baseId is first set
		// to the item id and then replaced with the shop id. Keys with no case leave text empty
		// but still reach ViewSys.
		switch (key)
		{
			case 0:
				text = Language.Get(38091);
				break;
			case 1:
				text = Language.Get(38094);
				break;
			case 2:
				text = Language.Get(38095);
				break;
			case 3:
				text = Language.Get(38096);
				break;
			case 4:
				text = Language.Get(38097);
				TipBuyVo tipBuy = new TipBuyVo();
				Base_item item = DataPort.item.ListBaseItem.Find(p => p.id == 1044);
				Base_shop shopItem = Singleton.Instance.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + 1044 + "'");
				tipBuy.baseId = item.id;
				tipBuy.name = item.name;
				tipBuy.content = item.info;
				tipBuy.currency = Currency.Spar;
				tipBuy.originData = item;
				tipBuy.baseId = shopItem.id;
				tipBuy.price = shopItem.price;
				DataPort.tip.ViewBuy(tipBuy);
				break;
			case -1:
				if (isInit)
				{
					text = Language.Get(38098);
				}
				else
				{
					text = Language.Get(38099);
				}
				break;
			default:
				break;
		}
		DataPort.tip.ViewSys(text, false);
	}

	public static void Open(Transform canvas, bool isInit = false)
	{
		// Loads the bundle asynchronously, then instantiates the prefab under canvas and opens it
		// in the given mode, which defaults to reset.
		AppLoad.LoadAsset("town/ui", "ResetName", () =>
		{
			GameObject resetName = LoadManager.GetBundleAsset<GameObject>("town/ui", "ResetName");
			resetName = Instantiate(resetName) as GameObject;
			resetName.transform.SetParent(canvas, false);
			resetName.GetComponent<ResetName>().open(isInit);
		});
	}
}
