/*
 * Shows a role's equipment in fixed slots, one per equipment type, and tracks which slot is
 * selected. Awake builds one hidden CommonCell for every slot transform. UpdateUI fills the cells
 * from Data, reapplies curPosition, then refreshes the red markers through DelegateRedMessage.
 * Selecting a slot, by index or by a click, stores curEquip and moves the fx_circle highlight onto
 * that slot; 0.1 seconds later it hands curEquip to WeakTip. A click also raises onClickEquipCell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class EquipDataListController : UIViewController<List<User_equip>>
{
	/// <summary>
	/// Returns the slot indices whose red marker should be shown for the current list.
	/// </summary>
	public SetRedData DelegateRedMessage;

	[SerializeField]
	private Transform[] equipsTrans;

	[SerializeField]
	private Image[] ImageBg;

	[SerializeField]
	private Image[] ImageBgIcon;

	[SerializeField]
	private GameObject[] redNode;

	[SerializeField]
	private GameObject fx_circle;

	private List<CommonCell> commonCells;


	public Action<User_equip> onClickEquipCell;
	User_equip curEquip;


	/// <summary>
	/// Selected slot index, equal to the equipment type minus one; -1 means nothing is selected.
	/// </summary>
	public int curPosition = -1;

	private bool isOpen = true;

	protected override void Awake()
	{
		base.Awake();

		commonCells = new List<CommonCell>();
		for (int i = 0; i < equipsTrans.Length; i++)
		{
			CommonCell coTemp = CommonCell.Create(equipsTrans[i]);
			coTemp.gameObject.SetActive(false);
			commonCells.Add(coTemp);
		}

		Func.SetGameObjectLayer(fx_circle, 5);
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		UpdateRoleEquipList();
		UpdateRedMessage();
	}

	private void UpdateRedMessage()
	{
		foreach (GameObject go in redNode)
		{
			go.SetActive(false);
		}
		if (DelegateRedMessage != null)
		{
			// Every marker is hidden first, so only the indices the delegate returns stay visible;
			// each must be a valid redNode index.
			List<int> l = DelegateRedMessage(this.Data);
			foreach (int i in l)
			{
				redNode[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// 设置选择 -1为都没装备
	/// </summary>
	/// <param name="value"></param>
	public void SetCurPosition(int value)
	{
		// Slot i holds the equipment of type i+1, so value 2 looks for type 3. With -1 the search
		// is for type 0, and curEquip is null when no equipment has that type.
		curEquip = Data.Find((User_equip d) => { return d.BaseEquip.type == value + 1; });

		if (value == -1)
		{
			fx_circle.SetActive(false);
		}
		else
		{
			// Queued 0.1 seconds ahead; the CancelInvoke in OnDestroy removes it if the view is
			// destroyed before it fires.
			Invoke("weakTipTo", 0.1f);
			fx_circle.SetActive(true);
			fx_circle.GetComponent<RectTransform>().position = equipsTrans[value].position;
		}
		curPosition = value;
	}

	void weakTipTo()
	{
		WeakTip.onClickBtnNext(curEquip, "equipSelect");
	}



	private void UpdateRoleEquipList()
	{
		List<User_equip> equips = this.Data;
		foreach (User_equip equip in equips)
		{
			Base_equip baseEquip = equip.BaseEquip;
			// Equipment of type t goes to cell t-1, so types must run from 1 to the number of
			// slots. A second item of the same type overwrites the same cell.
			CommonCell cell = commonCells[baseEquip.type - 1];
			cell.gameObject.SetActive(true);
			cell.Data = new CommonCellData(equip);
			cell.onPointerClick = OnClickSelectOtherEquip;
		}

		// Reapplies the stored selection so the highlight and curEquip follow the refreshed list.
		SetCurPosition(curPosition);
	}

	public User_equip CurUserEquip()
	{
		return curEquip;
	}

	private void OnClickSelectOtherEquip(CommonCell cell)
	{
		User_equip userEquip = cell.Data.originData as User_equip;

		// A cell without equipment data clears the selection with -1.
		curPosition = userEquip == null ? -1 : (userEquip.BaseEquip.type - 1);
		curEquip = userEquip;
		SetCurPosition(curPosition);

		if (onClickEquipCell != null)
		{
			onClickEquipCell(userEquip);
		}
	}

	protected override void OnBeforeShow()
	{
		// Cells created in Awake are kept and hidden so stale slots from a previous list do not linger.
		if (commonCells != null)
		{
			foreach (CommonCell commonCell in commonCells)
			{
				commonCell.gameObject.SetActive(false);
			}
		}
		base.OnBeforeShow();
	}

	private void clearCommonCells()
	{
		if (commonCells != null)
		{
			foreach (CommonCell commonCell in commonCells)
			{
				commonCell.Clear();
			}
			commonCells.Clear();
		}
	}

	void OnDestroy()
	{
		// Stops a pending weakTipTo from firing on a destroyed view.
		CancelInvoke();

		clearCommonCells();

		commonCells = null;

		onClickEquipCell = null;

		DelegateRedMessage = null;
	}

	public delegate List<int> SetRedData(List<User_equip> list);
}
