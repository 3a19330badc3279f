/*
 * Rise panel for one User_equip. It finds the rise-table rows for the current and next rise level,
 * fills the stone requirement list, shows the current equipment beside a preview of its risen
 * form, and shows the gold cost. An upgrade click is throttled by server time, checks gold and
 * materials, and then sends "Equip.RiseLv". On reply it plays two effect stages two seconds apart,
 * then refreshes the strengthen screen and unblocks input. It subscribes to item changes in Awake
 * and unsubscribes in OnDestroy.
 */
using Common;
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipRiseController : UIViewController<User_equip>
{
	[SerializeField]
	private EquipRiseStoneListController equipRiseStoneList;

	[SerializeField]
	private EquipDataCell[] listEquipDataCells;
	[SerializeField]
	private Text txtCost;
	[SerializeField]
	private GameObject btnUpgrade;
	[SerializeField]
	private GameObject next;

	[SerializeField]
	private AudioClip audioClicpUpgrade;

	[SerializeField]
	private Transform[] transformEquipsCell; // 装备icon显示位置
	[SerializeField]
	private GameObject[] effequipsRise;//装备升级特效
	private int currTime;

	protected override void Awake()
	{
		base.Awake();
		// Paired with the removal in OnDestroy, so the shared event does not keep calling a
		// destroyed panel.
		DataPort.item.onValueChanged += OnItemChange;
	}

	private void OnItemChange(User_item ui)
	{
		// Item changes refresh the panel only while it is active and a panel named "Raids" can be
		// found.
		if (gameObject.activeSelf && UIViewManager.FindPanel("Raids"))
		{
			UpdateUI();
		}
	}

	private void Start()
	{

	}

	private void Update()
	{

	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		var ber = DataPort.equip.ListBaseEquipRise.Find((Base_equip_rise d) =>
		{
			return d.lv == Data.riselv;
		});
		var nextber = DataPort.equip.ListBaseEquipRise.Find((Base_equip_rise d) =>
		{
			return d.lv == Data.riselv + 1;
		});

		// With no row for the current rise level, only the upgrade button is hidden and the other
		// widgets keep their old content.
		if (ber != null)
		{
			UIUpdateEquipRiseStoneList(ber);
			listEquipDataCells[0].Data = new EquipDataCellVo(Data);

			if (nextber != null)
			{
				listEquipDataCells[1].gameObject.SetActive(true);
				// The preview base equipment keeps the current type and career and takes its
				// quality and strength from the next rise row.
				var nextBe = DataPort.equip.ListBaseEquip.Find((Base_equip d) =>
				{
					return d.quality == nextber.quality && d.type == Data.BaseEquip.type && d.career == Data.BaseEquip.career && d.strength == nextber.strength;
				});
				// Working on a copy leaves the shown equipment's data untouched. The preview has
				// the next base id, the same lv and riselv + 1.
				User_equip ue = Data.Copy();
				ue.eid = nextBe.id;
				ue.lv = Data.lv;
				ue.riselv++;
				listEquipDataCells[1].Data = new EquipDataCellVo(ue);
				btnUpgrade.gameObject.SetActive(true);
				txtCost.text = cost().ToString("N0");
				next.SetActive(true);
			}
			else
			{
				next.SetActive(false);
				listEquipDataCells[1].Data = null;
				btnUpgrade.gameObject.SetActive(false);
			}
		}
		else
		{
			btnUpgrade.gameObject.SetActive(false);
		}
	}

	private void UIUpdateEquipRiseStoneList(Base_equip_rise ber)
	{
		if (ber != null)
		{
			List<EquipRiseStoneCellVo> data = new List<EquipRiseStoneCellVo>();
			string props = ber.props;
			// An empty props string gives an empty list, and reloading it still clears stones left
			// from an earlier equipment.
			if (props != string.Empty)
			{
				// Each comma-separated entry becomes one stone cell, e.g. "i_5:3,i_7:1" gives two
				// cells.
				string[] items = props.ToArray(',');
				foreach (string item in items)
				{
					EquipRiseStoneCellVo erscv = new EquipRiseStoneCellVo();
					erscv.item = item;
					data.Add(erscv);
				}
			}
			equipRiseStoneList.dataList = data;
			equipRiseStoneList.Reload();
		}
	}

	/// <summary>
	/// Expects a rise row for the current rise level. Callers reach it only after such a row was
	/// found in UpdateUI.
	/// </summary>
	private int cost()
	{
		var ber = DataPort.equip.ListBaseEquipRise.Find((Base_equip_rise d) =>
		{
			return d.lv == Data.riselv;
		});
		return ber.gold;
	}

	public void OnClickUpgradeEquip()
	{
		// 防止点击过快
		if (Singleton.Instance.curServerTime - currTime < 1)
		{
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		if (DataPort.user.GetUser().gold < cost())
		{
			DataPort.tip.ViewSys(Language.Get(12013), false);
		}
		else if (false == DataPort.equip.IsEquipMatrialAllEnough(Data))
		{
			DataPort.tip.ViewSys(Language.Get(12030), false);
		}
		else
		{
			JsonData jd = new JsonData();
			jd["id"] = Data.id;
			// The effects and refresh run only in the reply callback. ViewBlock holds input
			// through both two-second delays until UpdateFatherUI unblocks it.
			SocketController.api("Equip.RiseLv", jd, (d) =>
			{
				WeakTip.onClickBtnNext(gameObject, "EquipRiseBtn");
				ObjectPoolManager.Spawn(effequipsRise[0], transformEquipsCell[0], 3f);
				Invoke("AddAfterEff", 2f);
				DataPort.tip.ViewBlock();
			});
		}
	}

	void OnDestroy()
	{
		// Cancels pending effect and refresh steps for this object.
		if (IsInvoking("AddAfterEff"))
		{
			CancelInvoke("AddAfterEff");
		}
		if (IsInvoking("UpdateFatherUI"))
		{
			CancelInvoke("UpdateFatherUI");
		}
		DataPort.item.onValueChanged -= OnItemChange;
		// Clears the shared requirement that stone cells set on click.
		Raids.awardNeed = string.Empty;
	}

	/// 爆炸效果
	void AddAfterEff()
	{
		// Second effect stage on the second equipment slot, followed two seconds later by the
		// parent refresh.
		ObjectPoolManager.Spawn(effequipsRise[1], transformEquipsCell[1], 3f);
		if (audioClicpUpgrade != null)
		{
			SoundManager.I.PlayKeySound2D(audioClicpUpgrade);
		}
		Invoke("UpdateFatherUI", 2f);
	}

	void UpdateFatherUI()
	{
		// The strengthen screen may already be gone, but input is unblocked either way.
		if (EquipsStrengthenController.Instance)
		{
			EquipsStrengthenController.Instance.UpdateCurrentPosition();
		}
		DataPort.tip.ViewUnblock();
	}
}
