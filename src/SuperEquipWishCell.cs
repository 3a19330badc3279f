/*
 * Renders one wish entry and routes its button. An entry can be locked by artifact level, free or
 * paid, or tied to a wish that is running or ready to collect. UpdateUI fills in the time and the
 * guaranteed and rated rewards, then shows either the locked view or calls HandlerOpen, which sets
 * CurStatus, wishType and the button style. OnClickBtnConfirm acts on those values: status 0
 * checks the cost or free count and asks for confirmation before raising OnClickBtnAction, status
 * 2 shows a tip, status 4 raises OnClickGain, and status 3 does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuperEquipWishCell : UIDataController<Base_artifact_wish>
{
	#region text
	[SerializeField] private Text txt_time;
	[SerializeField] private RectTransform trans_mustGet;
	private CommonCell cell_mustGet;
	[SerializeField] private Text txt_mustGetNum;
	[SerializeField] private RectTransform trans_rateGet;
	private CommonCell cell_rateGet;
	[SerializeField] private Text txt_free;
	[SerializeField] private Button btn_click;
	[SerializeField] private Text txt_btnClick;
	[SerializeField] private GameObject obj_non;
	[SerializeField] private Image img_art;
	[SerializeField] private Text txt_open;

	[SerializeField] private GameObject pre_matCell;
	[SerializeField] private Transform tran_container;
	private List<WishCellMatrial> listMat;
	#endregion
	#region public action
	public Action<int> OnClickBtnAction;
	public Action<Base_artifact_wish> OnClickGain;
	#endregion

	[SerializeField] private Sprite[] imgButton;
	[SerializeField] private string[] fontStyle;
	[SerializeField] private Sprite[] imgStyle;
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	/// <summary>
	/// Button state set by UpdateUI: 0 can start, 2 shows a tip, 3 is locked, 4 collects. It is -1
	/// before the first UpdateUI.
	/// </summary>
	private int curStatus = -1;
	/// <summary>
	/// 1 uses a free wish and 2 pays Data.cost; it stays -1 until HandlerOpen sets it.
	/// </summary>
	private int wishType = -1;
	/// <summary>
	/// Every read and write is logged with the entry's aid.
	/// </summary>
	private int CurStatus 
	{
		get {
			Debug.Log("Get:" + Data.aid + " " + curStatus);
			return curStatus;
		}
		set { curStatus = value;
			Debug.Log("Set:" + Data.aid + " " + curStatus);
		}
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		txt_time.text = Language.Get(10035, new string[1]{Data.time.ToString()});

		// The second part of the colon-separated mustOP is shown as the amount, and the full
		// string goes to the reward cell.
		string[] mustArr = Data.mustOP.ToArray(':', true, true);
		txt_mustGetNum.text = "+" + mustArr[1].NumbStr2String();
		if (cell_mustGet == null) cell_mustGet = CommonCell.Create(trans_mustGet);
		cell_mustGet.Data = new CommonCellData(Data.mustOP, 0);
		if (cell_rateGet == null) cell_rateGet = CommonCell.Create(trans_rateGet);
		// Only the first '|'-separated entry of rateOP is shown.
		string[] rateArr = Data.rateOP.ToArray('|', true, true);
		cell_rateGet.Data = new CommonCellData(rateArr[0], 0);

		User_artifact u_artifact = DataPort.artifact.GetUserAritfact(Data.aid);
		// The entry stays locked while the artifact's level is below open; open 4 shows icon
		// "aid_4" and passes 3 to the unlock text.
		if (Data.open > u_artifact.lv) 
		{
			txt_time.gameObject.SetGrey( true, true, true );
			btn_click.gameObject.SetActive(false);
			tran_container.gameObject.SetActive(false);
			txt_free.gameObject.SetActive(false);
			obj_non.SetActive(true);
			var v = Singleton.Instance.DBH.SelectFirstDB<Base_artifact>("base_artifact", "id = " + Data.aid, string.Empty);
			img_art.sprite = LoadManager.GetBundleAsset<Sprite>("icon/artifact", Data.aid + "_" + Data.open);
			CurStatus = 3;

			txt_open.text = Language.Get(10036, new string[2]{v.name, (Data.open - 1).ToString()});
		}
		else 
		{
			txt_time.gameObject.SetGrey( false, true, true );
			HandlerOpen();
		}
	}

	private void HandlerOpen()
	{
		btn_click.gameObject.SetActive(true);
		obj_non.SetActive(false);
		// A wish found by GetUserArtifactWishOnWished takes priority over one found by
		// GetUserArtifactWishOnWishing.
		var curOn = DataPort.artifact.GetUserArtifactWishOnWishing(-1);
		var userCur = DataPort.artifact.GetUserArtifactWishOnWished(-1);
		if (userCur != null)
		{
			btn_click.gameObject.SetGrey(false, true, true);
			btn_click.enabled = true;

			// Matching both aid and id makes this the entry to collect.
			if (userCur.BaseData.aid == Data.aid && userCur.BaseData.id == Data.id)
			{
				txt_btnClick.text = Language.Get(10054);
				SetButtonStyle(txt_btnClick, btn_click, 0);
				CurStatus = 4;
			}
			else
			{
				txt_btnClick.text = Language.Get(10038);
				SetButtonStyle(txt_btnClick, btn_click, 1);
				CurStatus = 2;
			}
		}
		else if (curOn != null)
		{
			// The running wish's own entry is greyed and disabled; other entries stay clickable
			// but only show a tip.
			if (curOn.BaseData.aid == Data.aid && curOn.BaseData.id == Data.id)
			{
				btn_click.enabled = false;
				txt_btnClick.text = Language.Get(10037);
				SetButtonStyle(txt_btnClick, btn_click, 0);
				btn_click.gameObject.SetGrey( true, true, true );
			}
			else
			{
				btn_click.enabled = true;
				txt_btnClick.text = Language.Get(10038);
				SetButtonStyle(txt_btnClick, btn_click, 1);
				btn_click.gameObject.SetGrey( false, true, true );
				
			}
			CurStatus = 2;
		}
		else {
			btn_click.enabled = true;
			txt_btnClick.text = Language.Get(10038);
			SetButtonStyle(txt_btnClick, btn_click, 1);
			btn_click.gameObject.SetGrey( false, true, true );

			CurStatus = 0;
		}

		// 免費
		if (Data.free > 0)
		{
			var u_wish = DataPort.artifact.userWish;
			// With no userWish loaded, neither branch runs, so wishType and the free and cost
			// views keep their earlier values.
			if (u_wish != null)
			{
				// Free wishes left are wishFree minus the used count free2; above zero, the free
				// text replaces the cost list.
				var last_free = DataPort.BaseInit.wishFree - u_wish.free2;
				if (last_free > 0)
				{
					txt_free.gameObject.SetActive(true);
					tran_container.gameObject.SetActive(false);
					txt_free.text = Language.Get(10039, new string[2]{last_free.ToString(), Data.free.ToString()});
					wishType = 1;
				}
				else 
				{
					wishType = 2;
					txt_free.gameObject.SetActive(false);
					tran_container.gameObject.SetActive(true);
					HandlerCostData(Data.cost);
				}
			}
		}
		else 
		{
			txt_free.gameObject.SetActive(false);
			tran_container.gameObject.SetActive(true);
			wishType = 2;
			HandlerCostData(Data.cost);
		}
	}

	#region btn
	private void OnBeforeWish(Action StartWish)
	{
		var u_wish = DataPort.artifact.userWish;
		if (u_wish != null)
		{
			int maxWish = DataPort.BaseInit.wishMax;
			// The prompt shows the remaining count, so a max of 5 with 2 used shows 3 of 5.
			// StartWish is handed to the prompt as its callback.
			if (u_wish.wish < maxWish)
			{
				DataPort.tip.ViewAnswer(Language.Get(190, new string[2]{(maxWish - u_wish.wish).ToString(), maxWish.ToString()}), StartWish);
			}
			else DataPort.tip.ViewSys(Language.Get(191), false);
		}
	}

	private void StartWish()
	{
		if (OnClickBtnAction != null) OnClickBtnAction(Data.id);
	}

	public void OnClickBtnConfirm()
	{
		switch (CurStatus)
		{
			case 0:
				if (wishType == 2)
				{
					// A paid wish stops with a tip when the cost items are not enough.
					if (DataPort.artifact.IsUpgradeItemEnough(Data.cost)) ;
					else 
					{
						DataPort.tip.ViewSys(Language.Get(10033), false);
						return;
					}
					
					OnBeforeWish(StartWish);
				}
				else if (wishType == 1)
				{
					var u_wish = DataPort.artifact.userWish;
					// Reads the comma list as three slots per aid, indexed by sort: aid 2 with
					// sort 1 reads index 4. Zero or less stops with a tip.
					int wish = int.Parse(u_wish.free.ToArray(',', true, true)[(Data.aid - 1) * 3 + Data.sort]);
					if (wish <= 0)
					{
						DataPort.tip.ViewSys(Language.Get(10040), false);
						return;
					}
					OnBeforeWish(StartWish);
				}

				break;
			case 2:
				string txt = Language.Get(10041);
				var curOn = DataPort.artifact.GetUserArtifactWishOnWishing(-1);
				var userCur = DataPort.artifact.GetUserArtifactWishOnWished(-1);
				if (userCur != null) 
				{
					// Text 10053 replaces 10041 when the active wish belongs to another artifact.
					if (userCur.BaseData.aid != Data.aid)
						txt = Language.Get(10053);
				}
				else if (curOn != null && curOn.BaseData.aid != Data.aid)
				{
					txt = Language.Get(10053);
				}
				DataPort.tip.ViewSys(txt, false);
				break;
			case 4:
				if (OnClickGain != null) OnClickGain(Data);
				break;
		}
	}

	private void HandlerCostData(string data)
	{
		if (listMat == null) listMat = new List<WishCellMatrial>();
		string[] costArr = data.ToArray(',', true, true);
		WishCellMatrialVo vo = null;
		WishCellMatrial cell = null;
		// Existing cells are reused in order. With 3 cells and 2 costs the third is hidden; with 4
		// costs one new cell is created.
		if (costArr.Length < listMat.Count)
		{
			for (int i = costArr.Length; i < listMat.Count; i++)
				listMat[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < costArr.Length; i++)
		{
			if (i < listMat.Count) 
			{
				cell = listMat[i];
				// The reused cell's own data object gets the new cost and is assigned back, so the
				// cell's Data setter runs again.
				vo = cell.Data;
				vo.costData = costArr[i];
			}
			else 
			{
				var go = GameObject.Instantiate(pre_matCell);
				cell = go.GetComponent<WishCellMatrial>();
				vo = new WishCellMatrialVo();
				vo.costData = costArr[i];
				go.transform.SetParent(tran_container, false);

				listMat.Add(cell);
			}

			// Re-shows a cell hidden by an earlier call that had fewer costs.
			if (listMat[i].gameObject.activeSelf == false) listMat[i].gameObject.SetActive(true);

			cell.Data = vo;
		}
	}
	#endregion
	
	private void OnDestroy()
	{
		// Releases the reward cells, destroys the cost cells and drops both callbacks.
		if (cell_mustGet != null)
		{
			cell_mustGet.Clear();
		}
		cell_mustGet = null;

		if (cell_rateGet != null)
		{
			cell_rateGet.Clear();
		}
		cell_rateGet = null;

		if (listMat != null)
		{
			for (int i = 0; i < listMat.Count; i++)
				Destroy(listMat[i].gameObject);
			
			listMat.Clear();
		}
		listMat = null;

		OnClickGain = null;
		OnClickBtnAction = null;
	}

	#region setbuttonStyle
	/// <summary>
	/// value indexes fontStyle, imgStyle and imgButton together, so 0 and 1 need entries in all
	/// three. It sets the font, the pressed sprite and the normal sprite.
	/// </summary>
	private void SetButtonStyle(Text txt, Button btn, int value = 0)
	{
		txt.font = LanguageKit.GetFont(fontStyle[value]);
		var gradient = btn.GetComponent<Button>();
		var states = gradient.GetComponent<Selectable>().spriteState;
		states.pressedSprite = imgStyle[value];
		gradient.GetComponent<Selectable>().spriteState = states; 
		
		btn.GetComponent<Image>().sprite = imgButton[value];
	}
	#endregion
}
