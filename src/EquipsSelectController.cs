/*
 * Grid for choosing equipment and equipment-ball items as materials. UpdateUI rebuilds DataList by
 * type, with balls sorted by quality and equipment by CompareToEquipExp, and all balls placed
 * before all equipment. dicCellNum maps each cell id to its selected count and survives rebuilds,
 * and listSelectCommonCellData holds the selected entries. A cell click runs the beforeAddEquip
 * hook and the limit check, then raises OnClickAddMaterial or OnClickMaxMaterial. Counts change
 * only through AddMaterialNum, OnClearMaterialNum or ClearAndUpdate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class EquipsSelectController : GridDataListController<EquipMaterialCellVo>
{
	/// <summary>
	/// Returning false stops the click from raising any callback.
	/// </summary>
	public delegate bool OnBeforAddEquip(EquipMaterialCell ue);

	[SerializeField]
	private GameObject EquipsNon; //暂无装备

	public Action OnClickGoToLevel;
	public Action<EquipMaterialCell> OnClickAddMaterial;

	public Action<EquipMaterialCellVo> OnClickClearMaterial;
	public Action<EquipMaterialCell> OnClickMaxMaterial;

	protected List<EquipMaterialCellVo> listSelectCommonCellData = new List<EquipMaterialCellVo>();

	protected Dictionary<string, int> dicCellNum = new Dictionary<string, int>();

	public OnBeforAddEquip beforeAddEquip;

	/// <summary>
	/// -1 means no type is moved to the front of the sort order.
	/// </summary>
	public int curEquipType = -1;

	/// <summary>
	/// -1 lets each entry be picked up to its owned count. Any other value allows at most limitNum
	/// distinct entries, each with count 1.
	/// </summary>
	public int limitNum = -1;

	/// <summary>
	/// The first reload after creation uses -2, and later ones use -1 unless teaching is active or
	/// the view is disabled.
	/// </summary>
	private int roloadType = -1;

	public List<EquipMaterialCellVo> ListSelectCommonCellData
	{
		get { return listSelectCommonCellData; }
	}

	protected override void OnAfterShow()
	{
		base.OnAfterShow();
		UpdateUI(curEquipType);
	}

	protected override void Awake()
	{
		base.Awake();
		// During the tutorial, scrolling is stopped and the table view is disabled.
		if (TeachStepManage.IsTeach())
		{
			tbView.StopMovement();
			tbView.enabled = false;
		}
	}

	public void SetUIStatus(bool value)
	{
		EquipsNon.SetActive(value);
		tbView.gameObject.SetActive(!value);
	}

	/// <param name="curEquipType">type#0.All 1.Helmet 2.Bow 3.Axe 4.Shoes 5.Dagger 6.Mace 7.Wand 8.Necklace 9.Ring</param>
	public void UpdateUI(int curEquipType = -1)
	{
		this.curEquipType = curEquipType;
		/// 更新排序(先全部排序)
		DataList.Clear();
		List<User_equip> ues = DataPort.equip.GetUserEquipList(0);
		List<User_item> uis = DataPort.item.GetAllEquipBalls(); // 装备碎片
		List<int>       eTyps = new List<int>(GameConfig.SORT_EQUIPS);

		// Moves the chosen type to the front by a swap. With SORT_EQUIPS [1,2,3,4] and type 3, the
		// list becomes [3,2,1,4], then [0,3,2,1,4] after the insert. A type not in the list leaves
		// the order unchanged.
		int curIndex = eTyps.FindIndex((int d) => { return d == curEquipType; });
		if (curIndex != -1)
		{
			int curType = eTyps[0];
			eTyps[0] = curEquipType;
			eTyps[curIndex] = curType;
		}

		eTyps.Insert(0, 0);
		List<User_equip> ueList = null;
		List<User_item> uiList = null;
		var EquipBall   = new List<EquipMaterialCellVo>();
		var commmonCell = new List<EquipMaterialCellVo>();
		for (int k = 0; k < eTyps.Count; k++)
		{
			uiList = uis.FindAll((User_item d) =>
			{
				JsonData jd = d.BaseItem.propertyData;
				// The cast needs "type" in propertyData to hold an int.
				return (int)jd["type"] == eTyps[k];
			});
			if (uiList != null)
			{
				// Higher quality first.
				uiList.Sort((User_item x, User_item y) => { return y.BaseItem.quality.CompareTo(x.BaseItem.quality); });
				for (int i = 0; i < uiList.Count; i++)
				{
					var ui = uiList[i];
					EquipMaterialCellVo vo = new EquipMaterialCellVo();
					// The "item_" and "equip_" prefixes keep ball and equipment ids from clashing
					// in dicCellNum.
					vo.id          = "item_" + ui.id;
					CommonCellData cd = new CommonCellData(ui);
					vo.commonCellData = cd;
					EquipBall.Add(vo);

					// Existing counts are kept so selections survive a rebuild, and new ids start
					// at 0. Ids are removed only by ClearAndUpdate.
					if (dicCellNum.ContainsKey(vo.id) == false)
					{
						dicCellNum.Add(vo.id, 0);
					}
				}
			}
			ueList = ues.FindAll((User_equip d) =>
			{
				return d.BaseEquip.type == eTyps[k];
			});
			ueList.Sort((User_equip left, User_equip right) =>
			{
				var diff = DataPort.equip.CompareToEquipExp(left, right);
				return diff;
			});
			if (ueList != null)
			{
				for (int i = 0; i < ueList.Count; i++)
				{
					var ue = ueList[i];
					EquipMaterialCellVo vo = new EquipMaterialCellVo();
					vo.id          = "equip_" + ue.id;
					CommonCellData cd = new CommonCellData(ue);
					vo.commonCellData = cd;
					commmonCell.Add(vo);
					if (dicCellNum.ContainsKey(vo.id) == false)
					{
						dicCellNum.Add(vo.id, 0);
					}
				}
			}
		}
		// All balls come before all equipment, whatever their type pass.
		if (EquipBall.Count > 0)
		{
			DataList.AddRange(EquipBall);
		}
		if (commmonCell.Count > 0)
		{
			DataList.AddRange(commmonCell);
		}

		if (TeachStepManage.IsTeach())
		{
			tbView.ReloadData(-2);
		}
		else if (roloadType == -1)
		{
			tbView.ReloadData(-2);
			roloadType = 0;
		}
		else if (tbView.enabled == false)
		{
			tbView.ReloadData(-2);
		}
		else
		{
			tbView.ReloadData(-1);
		}
	}

	/// <summary>
	/// 前往关卡
	/// </summary>
	public void GoToLevelFunc()
	{
		if (OnClickGoToLevel != null)
		{
			OnClickGoToLevel();
		}
	}

	protected override void OnNewCell(RectTransform cell, int i)
	{
		base.OnNewCell(cell, i);
		var ins = cell.GetComponent<EquipMaterialCell>();
		ins.onAddNum = OnAddMaterialNum;
		ins.onClearNum = OnClearMaterialNum;
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		EquipMaterialCell tc = cell.GetComponent<EquipMaterialCell>();
		tc.Data = DataList[i];

		// Every DataList id has a key, because UpdateUI adds one for each entry it builds.
		tc.SetSelectNumber(dicCellNum[tc.Data.id]);
	}

	/// <summary>
	/// 设置选择装备素材数量+1
	/// </summary>
	/// <param name="tc"></param>
	private void OnAddMaterialNum(EquipMaterialCell tc)
	{
		if (beforeAddEquip != null)
		{
			if (beforeAddEquip(tc) == true)
			{
				if (limitNum == -1)
				{
					if (OnClickAddMaterial != null)
					{
						OnClickAddMaterial(tc);
					}
				}
				else if (limitNum != -1 && listSelectCommonCellData.Count + 1 <= limitNum)
				{
					if (OnClickAddMaterial != null)
					{
						OnClickAddMaterial(tc);
					}
				}
				else
				{
					if (OnClickMaxMaterial != null)
					{
						OnClickMaxMaterial(tc);
					}
				}
			}
		}
		else
		{
			if (limitNum == -1)
			{
				if (OnClickAddMaterial != null)
				{
					OnClickAddMaterial(tc);
				}
			}
			else if (limitNum != -1 && listSelectCommonCellData.Count + 1 <= limitNum)
			{
				if (OnClickAddMaterial != null)
				{
					OnClickAddMaterial(tc);
				}
			}
			else
			{
				if (OnClickMaxMaterial != null)
				{
					OnClickMaxMaterial(tc);
				}
			}
		}
	}

	/// <summary>
	/// In unlimited mode the count rises by one up to commonCellData.num, so owning 2 with 2
	/// selected returns false. In limited mode the count is set to 1, and true is returned only
	/// when the entry is newly added, so re-adding a selected entry returns false.
	/// </summary>
	public bool AddMaterialNum(EquipMaterialCell tc)
	{
		if (limitNum == -1)
		{
			string key = tc.Data.id;
			int num = dicCellNum[key] + 1;
			if (num <= tc.Data.commonCellData.num)
			{
				dicCellNum[key] = num;
			}
			else
			{
				return false;
			}
			tc.SetSelectNumber(dicCellNum[key]);
			int curIndex = listSelectCommonCellData.FindIndex((EquipMaterialCellVo d) => { return d.id == tc.Data.id; });
			if (curIndex == -1)
			{
				listSelectCommonCellData.Add(tc.Data);
			}
			return true;
		}
		else if (limitNum != -1 && listSelectCommonCellData.Count + 1 <= limitNum)
		{
			string key = tc.Data.id;
			dicCellNum[key] = 1;
			tc.SetSelectNumber(1);
			int curIndex = listSelectCommonCellData.FindIndex((EquipMaterialCellVo d) => { return d.id == tc.Data.id; });
			if (curIndex == -1)
			{
				listSelectCommonCellData.Add(tc.Data);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 清除选择装备素材数量
	/// </summary>
	/// <param name="tc"></param>
	private void OnClearMaterialNum(EquipMaterialCell tc)
	{
		// The count resets even for an unselected entry, but OnClickClearMaterial fires only when
		// the entry was in the selected list.
		string key = tc.Data.id;
		dicCellNum[key] = 0;
		tc.SetSelectNumber(0);
		int curIndex = listSelectCommonCellData.FindIndex((EquipMaterialCellVo d) => { return d.id == tc.Data.id; });
		if (curIndex != -1)
		{
			listSelectCommonCellData.RemoveAt(curIndex);
			if (OnClickClearMaterial != null)
			{
				OnClickClearMaterial(tc.Data);
			}
		}
	}

	public void OnClickOneClear()
	{
		ClearAndUpdate();
	}

	#region DataList
	[HideInInspector]
	public List<EquipMaterialCellVo> DataList
	{
		get
		{
			// Lazily creates the backing list so callers never get null.
			if (dataList == null)
			{
				dataList = new List<EquipMaterialCellVo>();
			}
			return dataList;
		}
		set
		{
			dataList = value;
		}
	}
	#endregion DataList

	/// <summary>
	/// 清空并更新ui
	/// </summary>
	/// <param name="curEquipType">type#0.全部 1.头盔 2.弓 3.斧 4.鞋 5.匕首 6.锤子 7.杖 8.项链 9.戒指</param>
	public void ClearAndUpdate(int curEquipType = -1)
	{
		// Clearing both collections first makes every count restart at 0 in the rebuild.
		listSelectCommonCellData.Clear();
		dicCellNum.Clear();
		UpdateUI(curEquipType);
	}

	private void OnDestroy()
	{
		if (listSelectCommonCellData != null)
		{
			listSelectCommonCellData.Clear();
		}
		OnClickAddMaterial    = null;
		OnClickClearMaterial  = null;
		OnClickMaxMaterial    = null;
		OnClickGoToLevel      = null;
		beforeAddEquip = null;
	}
}
