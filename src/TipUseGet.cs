/*
 * Shows a tooltip panel for one item, piece of equipment, pet or pet fragment, fills its labels
 * from a CommonCell built over that data, and decides which of three buttons to show.
 * OnBeforeEnter pulls the data from UIViewPipeline and passes it to setVo, which stores it in
 * objData and cell; the click handlers read these later, so setVo must run before any of them. The
 * use buttons act only on User_item data, and the get-way button needs a getWay entry and an open
 * MainController. Each action ends by hiding the panel through ClickClose.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using LitJson;

public class TipUseGet : MonoBehaviour
{

	[SerializeField]
	LanguageLabel txt_title;
	[SerializeField]
	LanguageLabel txt_name;
	[SerializeField]
	LanguageLabel txt_num;
	[SerializeField]
	LanguageLabel txt_info;
	// 按钮
	[SerializeField]
	Button btn_OneKeyUse;
	[SerializeField]
	Button btn_Use;
	[SerializeField]
	Button btn_Get;
	// 子对象
	[SerializeField]
	GameObject iconParent;

	object objData;
	CommonCell cell;
	public static TipUseGet instance;

	void Awake()
	{
		// 隐藏按钮
		btn_OneKeyUse.gameObject.SetActive(false);
		btn_Use.gameObject.SetActive(false);
		btn_Get.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start()
	{
		// Set in Start rather than Awake, so instance is still null until the first frame after
		// creation; OnDestroy clears it again.
		instance = this;
	}

	public void OnBeforeEnter()
	{
		object obj = UIViewPipeline.Get("TipUseGet", false);
		setVo(obj);
	}

	public void setVo(object obj)
	{
		objData = obj;
		cell = CommonCell.Create(iconParent.transform, obj);

		txt_name.text = cell.Data.name;
		txt_info.text = cell.Data.info;
		txt_num.text = Language.Get(107, new string[]{cell.Data.num.ToString("N0")}, '#');

		if (cell.Data.originData.GetType() == typeof(Base_item) && (cell.Data.originData as Base_item).type == 8)
		{
			// 金币数量
			txt_num.text = string.Empty;
		}

		cell.onPointerClick = delegate (CommonCell c) {
		};

		// 隐藏按钮
		btn_Use.gameObject.SetActive(false);
		btn_Get.gameObject.SetActive(false);
		btn_OneKeyUse.gameObject.SetActive(false);


		// These kinds only ever get the get-way button; fragments ("pf") are looked up by "pf_"
		// plus baseId, everything else by award.
		if (obj.GetType() == typeof(User_equip) || (obj.GetType() == typeof(User_item) && (obj as User_item).BaseItem.type != 1) || obj.GetType() == typeof(User_pet) || obj.GetType() == typeof(Base_item) || cell.Data.strType == "pf")
		{
			// For example, a fragment with baseId 12 is looked up under the key "pf_12".
			if (DataPort.getWay.GetData(cell.Data.strType.Equals("pf") ? "pf_" + cell.Data.baseId : cell.Data.award) != null)
			{
				// 如果主界面mainController没打开， 获取途径按钮不用出现
				if (MainController.instance == null) {
					btn_Get.gameObject.SetActive(false);
				}
				else {
					btn_Get.gameObject.SetActive(true);
				}
			}
		}
		else if (obj.GetType() == typeof(User_item) && (obj as User_item).BaseItem.type == 1)
		{
			Base_item baseItem = (obj as User_item).BaseItem;
			// baseItem的 open是盒子，才进行批量使用
			if (baseItem.propertyData.Contains("open"))
			{
				string open = baseItem.propertyData["open"].ToString();
				btn_OneKeyUse.gameObject.SetActive(true);
				btn_Use.gameObject.SetActive(true);
				btn_Get.gameObject.SetActive(false);
			}
			else if (baseItem.propertyData.Contains("useType"))
			{
				string useType = baseItem.propertyData["useType"].ToString();
				if (useType.Equals("box"))
				{
					btn_OneKeyUse.gameObject.SetActive(true);
					btn_Use.gameObject.SetActive(true);
				}
			}
			else if (baseItem.propertyData.Contains("jump"))
			{
				btn_Use.gameObject.SetActive(true);
			}
			// Unlike the branch above, this lookup always uses award and never the "pf_" key.
			if (DataPort.getWay.GetData(cell.Data.award) != null)
			{
				// 如果主界面mainController没打开， 获取途径按钮不用出现
				if (MainController.instance == null) {
					btn_Get.gameObject.SetActive(false);
				}
				else {
					btn_Get.gameObject.SetActive(true);
				}
			}
		}

	}

	/**
	* 批量使用
	*/
	public void ClickOneKeyUse()
	{
		if (objData.GetType() != typeof(User_item))
		{
			return;
		}
		User_item user_item = objData as User_item;
		// Key precedence matches setVo, so the buttons shown there and the calls made here agree.
		Hashtable table = new Hashtable(user_item.BaseItem.propertyData);
		if (table.Contains("open"))
		{
			// ClickClose runs only when the item call invokes the callback.
			DataPort.item.UseItemOneKey (user_item.id,delegate() {
				ClickClose();
			});
		}
		else if (table.Contains("useType"))
		{
			string useType = table["useType"].ToString();
			if (useType.Equals("box"))
			{
				DataPort.item.UseItemOneKey (user_item.id,delegate() {
					ClickClose();
				});
			}
		}
	}

	/// <summary>
	/// Same key checks as ClickOneKeyUse, but a box is opened once through UseItemOneBox, and
	/// "jump" items close the tip and open another panel.
	/// </summary>
	public void ClickUse()
	{
		if (objData.GetType() != typeof(User_item))
		{
			return;
		}
		User_item user_item = objData as User_item;
		Hashtable table = new Hashtable(user_item.BaseItem.propertyData);
		if (table.Contains("open"))
		{
			DataPort.item.UseItemOneBox (user_item.id, delegate() {
				ClickClose();
			});
		}
		else if (table.Contains("useType"))
		{
			string useType = table["useType"].ToString();
			if (useType.Equals("box"))
			{
				DataPort.item.UseItemOneBox (user_item.id, delegate() {
					ClickClose();
				});
			}
		}
		else if (table.Contains("jump"))
		{
			ClickClose();
			btn_Use.gameObject.SetActive(true);
			string jump = table["jump"].ToString();
			if (jump.Equals("exp"))	//经验果
			{
				// The bag panel is closed first, and only if it exists, before HeroPet opens.
				if(Panel_Bag.instance)	Panel_Bag.instance.OnClickClose();
				MainController.OpenUI("HeroPet");
			}
			else if (jump.Equals("pexp"))	//宠物成长果
			{
			}
		}
	}

	public void ClickGet()
	{
		if (cell.Data.strType == "pf")
		{
			// For a pet with id 5 this builds the task id "pf_5:0".
			string taskId = "pf_" + (cell.Data.originData as Base_pet).id +":" + 0;
			DataPort.tip.ViewGetWayTo (taskId);
		}
		else
		{
			// tip已经在DataPort.tip 这个方法打开了
			DataPort.tip.ViewGetWayTo(cell.Data.originData);
		}

		// Experience and fostering panels are closed if open, then the tip itself.
		UIView theView = UIViewManager.FindPanel("HeroUpExp");
		if(theView!=null){
			MainController.CloseUI("HeroUpExp");
		}
		theView = UIViewManager.FindPanel("HeroPetFoster");
		if(theView!=null){
			MainController.CloseUI("HeroPetFoster");
		}
		ClickClose();
	}

	public void ClickClose()
	{
		UIViewSwitcher.LoadToState(null, "TipUseGet", ViewState.Hide);
	}

	void OnDestroy()
	{
		// Unity's bool conversion also treats a destroyed cell as false.
		if (cell)
			cell.Clear();
		cell = null;
		instance = null;
	}

}
