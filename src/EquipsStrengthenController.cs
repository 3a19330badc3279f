/*
 * Strengthen screen made of an equipment list with red dots and a detail area under transParent
 * that switches between an upgrade panel and a rise panel. Awake wires the list's click and
 * red-dot rule and publishes Instance, which the rise panel uses to refresh after a rise.
 * ChangePage chooses the rise panel when the equipment is at max level or can rise, and the
 * upgrade panel otherwise. UpdateUI selects by Data["position"] when Data is set, or else the
 * first equipment.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class EquipsStrengthenController : UIViewController<Dictionary<string, object>>
{
	[SerializeField]
	public EquipDataListController equipDataListController;

	[SerializeField]
	private EquipUpgradeStrengthenController equipUpgradeStrengthenController;
	[SerializeField]
	private EquipRiseController equipRiseController;

	public static EquipsStrengthenController Instance;

	[SerializeField] private RectTransform transParent;

	/// <summary>
	/// Skips equipment whose lv + 1 exceeds EQUIP_LV_MAX (with max 60, level 60 is skipped). Marks
	/// slot type - 1 when the equipment can rise and all its materials are on hand.
	/// </summary>
	private static EquipDataListController.SetRedData riseRedData = (List<User_equip> listsEquip) =>
	{
		List<int> reds = new List<int>();
		if (listsEquip != null)
		{
			foreach (var eq in listsEquip)
			{
				if (eq.lv + 1 > DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX))
				{
					continue;
				}
				//重修红点:素材足够和升级红点
				if (DataPort.equip.IsCanRiseEquip(eq) && DataPort.equip.IsEquipMatrialAllEnough(eq))
				{
					reds.Add(eq.BaseEquip.type - 1);
				}
			}
		}
		return reds;
	};

	/// <summary>
	/// Ensures the tutorial step advances only on the first show of this instance.
	/// </summary>
	private bool isAwake = true;

	protected override void Awake()
	{
		base.Awake();
		equipDataListController.onClickEquipCell = OnClickEquip;
		equipDataListController.DelegateRedMessage = riseRedData;
		Instance = this;
	}

	protected override void OnAfterShow()
	{
		if (isAwake)
		{
			Teach.StepNext(-1, -1);
			isAwake = false;
		}
	}

	private void OnClickEquip(User_equip obj)
	{
		ChangePage(obj);
	}

	public void OnClickCloseBtn()
	{
		MainController.CloseUI("EquipsStrengthen");
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		var lstUe = DataPort.equip.GetUserEquipList(1);
		equipDataListController.Data = DataPort.equip.GetUserEquipList(1);

		if (Data != null)
		{
			equipDataListController.SetCurPosition(Convert.ToInt32(Data["position"]));
			User_equip ue = equipDataListController.CurUserEquip();
			ChangePage(ue);
		}
		else
		{
			// Expects at least one equipment, because it reads the first element directly.
			User_equip ue = lstUe[0];
			equipDataListController.SetCurPosition(ue.BaseEquip.type - 1);
			UIViewSwitcher.LoadToggleState(transParent, "EquipUpgradePanel", ViewState.Show, ViewState.Show, ue);
		}
	}

	public override void UpdateUINull()
	{
		base.UpdateUINull();
		var ueList = DataPort.equip.GetUserEquipList(1);
		// Set even when empty: SetCurPosition reads the list, and a list never set is null.
		equipDataListController.Data = ueList;
		if (ueList.Count > 0)
		{
			equipDataListController.SetCurPosition(ueList[0].BaseEquip.type - 1);
			ChangePage(ueList[0]);
		}
		else
		{
			// With no equipment, no slot is selected and the upgrade panel opens with null data.
			equipDataListController.SetCurPosition(-1);
			UIViewSwitcher.LoadToggleState(transParent, "EquipUpgradePanel", ViewState.Show, ViewState.Show, null);
		}
	}

	/// <summary>
	/// Passing false only reloads the list and leaves the current page as it is.
	/// </summary>
	public void UpdateCurrentPosition(bool updateUIImmediately = true)
	{
		equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
		User_equip ue = equipDataListController.CurUserEquip();
		if (updateUIImmediately)
		{
			ChangePage(ue);
		}
	}

	#region Private Methods

	private void ChangePage(User_equip ue)
	{
		// && binds tighter than ||, so this reads as (ue non-null and at max level) or
		// IsCanRiseEquip(ue), and ue is passed to IsCanRiseEquip even when it is null. With max
		// 60, level 60 opens the rise panel.
		if (ue != null && ue.lv + 1 > DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX) || DataPort.equip.IsCanRiseEquip(ue))
		{
			UIViewSwitcher.LoadToggleState(transParent, "EquipRisePanel", ViewState.Show, ViewState.Show, ue);
		}
		else
		{
			UIViewSwitcher.LoadToggleState(transParent, "EquipUpgradePanel", ViewState.Show, ViewState.Show, ue);
		}
	}

	#endregion Private Methods

	private void OnDestroy()
	{
		Instance = null;
	}
}
