/*
 * Shows the refine master panel: a list of equipment cells and the bonus for the current and next
 * refine tier. The tier comes from the lowest equipment rank, as rank / equipMasterRefineRange.
 * The next tier is one higher, capped at equipMasterRefineLvMax. Before showing, Data is taken
 * from the EquipMaster pipeline entry. UpdateUI then finds lowLevel, builds one VO per equipment,
 * syncs the cell views and writes the tier texts.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class EquipRefineController : UIViewController<List<User_equip>>
{
	[SerializeField]
	EquipRefineCell pref;

	[SerializeField]
	Text txtCurrentStrengerEquip;

	[SerializeField]
	Transform viewContent;

	[SerializeField]
	GameObject prop;

	[SerializeField]
	private GameObject propComplete;

	[SerializeField]
	Text txtCurrentEquipLv;

	[SerializeField]
	Text txtCurrentEquipPro;

	[SerializeField]
	Text txtNextEquipLv;

	[SerializeField]
	Text txtNextEquipPro;

	[SerializeField]
	GameObject txtMin;

	/// <summary>
	/// Rank of the lowest equipment; it keeps its last value when no equipment is found.
	/// </summary>
	int lowLevel;

	EquipMasterType emt = EquipMasterType.refine;

	List<EquipRefineCell> listCell;
	List<EquipRefineCellVo> listCellVo;

	/// <summary>
	/// Ranks per refine tier, read from config index 3.
	/// </summary>
	int equipMasterRefineRange;

	/// <summary>
	/// Highest refine tier, read from config index 2.
	/// </summary>
	int equipMasterRefineLvMax;

	[SerializeField]
	private GameObject obj_After ;
	[SerializeField]
	private GameObject obj_before ;
	[SerializeField]
	private GameObject obj_next ;

	protected override void Awake()
	{
		base.Awake();
		this.equipMasterRefineRange = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3);
		this.equipMasterRefineLvMax = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 2);

	}



	void Start()
	{

	}

	void Update()
	{

	}

	protected override void OnBeforeShow()
	{
		Data = UIViewPipeline.Get("EquipMaster", false) as List<User_equip>;
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		User_equip ue = DataPort.equip.GetLowLevelEquip(Data, 1);

		if (ue != null)
		{
			lowLevel = ue.rank;
		}
	

		CreateCellVo();
		UpdateCell();
		UpdateText();
	}

	void UpdateText()
	{
		// Example with a range of 10: lowLevel 27 gives tier 2, next tier 3, and a target rank of
		// 30.
		int strengerMax = GetNextLv(lowLevel) * equipMasterRefineRange;
		txtCurrentStrengerEquip.text = Language.Get(12057, strengerMax.ToString());

		Property lastProp;
		Property nextProp;
		Property dif = new Property();

		User_equip ue = DataPort.equip.GetLowLevelEquip(Data, 0);

		int hasLv = (int)emt;
		// False until the lowest equipment has reached at least one full tier. In that case the
		// panel shows tier 1 as the next goal, with no current bonus.
		if (AllEquipAttachMinLevel(Data, hasLv))
		{
			txtMin.SetActive(false);

			int refine_max = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_REFINE_LV_MAX, 0);
			// Any lowest rank other than the configured refine maximum counts as unfinished, so
			// the current and next tier are shown side by side.
			if (lowLevel != refine_max)
			{
				obj_before.SetActive(true);
				obj_After.SetActive(true);
				propComplete.SetActive(false);
				obj_next.SetActive(true);

				int equipLv = lowLevel / equipMasterRefineRange;
				int next = GetNextLv(lowLevel);
				lastProp = Formula.Formula_equipMasterRefineProperty(equipLv * equipMasterRefineRange);
				txtCurrentEquipLv.text = Language.Get(12058, equipLv.ToString());
				txtCurrentEquipPro.text = StringExtensions.ToString(lastProp.ToStringArray(":", false), "\n");
				nextProp = Formula.Formula_equipMasterRefineProperty(next * equipMasterRefineRange);
				txtNextEquipPro.text = StringExtensions.ToString(nextProp.ToStringArray(":", false), "\n");
				txtNextEquipLv.text = Language.Get(12058, next.ToString());
			}
			else
			{
				obj_before.SetActive(true);
				obj_After.SetActive(false);
				obj_next.SetActive(false);
				propComplete.SetActive(true);
				// At the top, the bonus for range times lvMax is shown, and GetNextLv returns the
				// capped lvMax for the label.
				lastProp = Formula.Formula_equipMasterRefineProperty(this.equipMasterRefineRange*this.equipMasterRefineLvMax);
				txtCurrentEquipPro.text = StringExtensions.ToString(lastProp.ToStringArray(":", false), "\n");
				txtCurrentEquipLv.text = Language.Get(12058, GetNextLv(lowLevel).ToString());
			}
		}
		else
		{
			int next = 1;
			nextProp = Formula.Formula_equipMasterRefineProperty(1 * equipMasterRefineRange);
			txtCurrentEquipLv.text = string.Empty;
			txtNextEquipLv.text = Language.Get(12058, next.ToString());
			txtCurrentEquipPro.text = string.Empty;
			txtNextEquipPro.text = StringExtensions.ToString(nextProp.ToStringArray(":", false), "\n");
			obj_After.SetActive(true);
			obj_before.SetActive(true);
			obj_next.SetActive(true);
			propComplete.SetActive(false);
			txtMin.SetActive(true);
		}
	}

	private Property GetDataProperty(int type, int career)
	{
		Property prop = new Property();

		string cond = "type=" + type;
		// Uses the first base_equip_master row with a matching type; that row's property JSON
		// fills the result.
		Base_equip_master em = Singleton.Instance.DBH.SelectFirstDB<Base_equip_master>("base_equip_master", cond, String.Empty);
		prop.InitValueFromJson(em.property, String.Empty);

		return prop;
	}

	private bool AllEquipAttachMinLevel(List<User_equip> listUE, int type)
	{

		if (listUE.Count == 0)
		{
			return false;
		}

		User_equip ue = DataPort.equip.GetLowLevelEquip(listUE, type);
		if (ue == null)
		{
			return false;
		}
		// With a range of 10, a rank of 9 gives 0 full tiers and returns false.
		if (ue.rank / equipMasterRefineRange == 0)
		{
			return false;
		}
		return true;
	}



	private int GetNextLv(int lowLevel)
	{
		//线性
		int strengerMax = (lowLevel / equipMasterRefineRange);

		// With lvMax 5, lowLevel 55 gives 5+1 = 6, which is capped to 5.
		return ((strengerMax + 1) > equipMasterRefineLvMax ? equipMasterRefineLvMax : (strengerMax + 1));
	}

	void CreateCellVo()
	{
		if (listCellVo == null)
		{
			listCellVo = new List<EquipRefineCellVo>();
		}

		for (int i = 0; i < Data.Count; i++)
		{
			EquipRefineCellVo cellVO;

			// VOs are reused by index and only added when the list is longer than before; extra
			// VOs keep their old equipment.
			if (listCellVo.Count <= i)
			{
				cellVO = new EquipRefineCellVo();
				listCellVo.Add(cellVO);
			}
			else
			{
				cellVO = listCellVo[i];
			}
			cellVO.uEquip = Data[i];
			// Every VO gets the same target rank: the next tier times the range.
			cellVO.minLv = GetNextLv(lowLevel) * equipMasterRefineRange;
		}
	}

	void UpdateCell()
	{
		if (listCell == null)
		{
			listCell = new List<EquipRefineCell>();
		}

		for (int i = 0; i < listCellVo.Count; i++)
		{
			EquipRefineCell cellUI;

			// Cells grow with the VOs and are reused; cells past the current list are hidden.
			if (listCell.Count <= i)
			{
				cellUI = Instantiate(pref);

				// Passing false keeps the prefab's local position, rotation and scale under
				// viewContent.
				cellUI.transform.SetParent(viewContent, false);
				listCell.Add(cellUI);
			}
			else
			{
				cellUI = listCell[i];
			}
			cellUI.Data = listCellVo[i];
			cellUI.gameObject.SetActive(i < Data.Count);
		}

	}

	void Destroy()
	{


		// Clears and drops both lists, so CreateCellVo and UpdateCell would start new ones.
		if (listCell != null)
			listCell.Clear();
		listCell = null;

		if (listCellVo != null)
			listCellVo.Clear();
		listCellVo = null;
	}

}
