/*
 * Refine screen made of an equipment list with red-dot markers and a refine panel for the selected
 * piece. Awake wires the list's click handler and red-dot rule and publishes Instance, which
 * OnDestroy clears. UpdateUI needs a "position" entry in Data, selects that slot and passes its
 * equipment to the refine panel. UpdateCurrentPosition reloads the list and keeps the current
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class EquipsRefineController : UIViewController<Dictionary<string, object>>
{
	[SerializeField]
	private EquipDataListController equipDataListController;

	[SerializeField]
	private EquipUpgradeRefineController equipUpgradeRefineController;

	public static EquipsRefineController Instance;

	/// <summary>
	/// Marks slot type - 1 when some refine dust is owned in a positive count, a refine row exists
	/// for rank + 1 at the equipment's quality, and rank is at most player level / 10. At level 35
	/// the limit is 3, so rank 3 is marked and rank 4 is not.
	/// </summary>
	static EquipDataListController.SetRedData refineRedData = (List<User_equip> list) =>
	{
		List<int> reds = new List<int>();
		List<User_item> refiningStones = DataPort.item.GetAllEquipRefineDust().FindAll((User_item d) =>
		{
			return d.num > 0;
		});
		if (list != null && refiningStones.Count > 0)
		{
			int lv = DataPort.user.Role.lv;
			foreach (User_equip ue in list)
			{
				Base_equip_refine ber = DataPort.equip.ListBaseEquipRefine.Find((Base_equip_refine d) =>
				{
					return d.rank == ue.rank + 1 && d.quality == ue.BaseEquip.quality;
				});
				if (ber != null)
				{
					if (ue.rank <= lv / 10)
					{
						reds.Add(ue.BaseEquip.type - 1);
					}
				}
			}
		}
		return reds;
	};

	protected override void Awake()
	{
		base.Awake();
		equipDataListController.onClickEquipCell = OnClickEquip;
		equipDataListController.DelegateRedMessage = refineRedData;
		Instance = this;
	}

	private void OnClickEquip(User_equip obj)
	{
		equipUpgradeRefineController.Data = obj;
	}

	public void OnClickCloseBtn()
	{
		MainController.CloseUI("EquipsRefine");
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
		// Convert.ToInt32 throws if "position" is missing or not numeric.
		equipDataListController.SetCurPosition(Convert.ToInt32(Data["position"]));
		User_equip ue = equipDataListController.CurUserEquip();
		equipUpgradeRefineController.Data = ue;
	}

	public override void UpdateUINull()
	{
		base.UpdateUINull();
		equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
		equipUpgradeRefineController.Data = null;
	}

	public void UpdateCurrentPosition()
	{
		equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
		User_equip ue = equipDataListController.CurUserEquip();
		equipUpgradeRefineController.Data = ue;
	}

	private void OnDestroy()
	{
		Instance = null;
	}
}
