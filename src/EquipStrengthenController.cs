/*
 * Builds the strengthen-master panel from a list of equipment taken from UIViewPipeline under
 * "EquipMaster". The lowest equipment level, divided by the configured range, gives the current
 * master tier. The next tier is capped at the configured maximum. UpdateUI finds that level, fills
 * one reusable EquipStrengthenCell per item with the shared target level, then writes the current
 * and next tier with their property bonuses from Formula.Formula_equipMasterStrengthenProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

	public class EquipStrengthenController : UIViewController<List<User_equip>>
	{
		#region Inspector fields

		[SerializeField]
		private EquipStrengthenCell pref;

		[SerializeField]
		private Text txtCurrentStrengerEquip;

		[SerializeField]
		private Transform viewContent;

		[SerializeField]
		private GameObject propComplete;

		[SerializeField]
		private Text txtCurrentEquipLv;

		[SerializeField]
		private Text txtCurrentEquipPro;

		[SerializeField]
		private Text txtNextEquipLv;

		[SerializeField]
		private Text txtNextEquipPro;

		[SerializeField]
		private GameObject txtMin;

		[SerializeField]
		private GameObject obj_After;

		[SerializeField]
		private GameObject obj_before;

		[SerializeField]
		private GameObject obj_next;

		#endregion

		#region Fields

		private EquipMasterType emt;

		/// <summary>
		/// The level of the lowest equipment, set in UpdateUI; if no equipment is returned it keeps
		/// its previous value.
		/// </summary>
		private int lowLevel;

		private List<EquipStrengthenCell> listCell;

		private List<EquipStrengthenCellVo> listCellVo;

		private int equipmasterStrengthenRange;

		private int equipmasterStrengthenLvMax;
		#endregion

		#region Unity API

		protected override void Awake()
		{
			base.Awake();
			// The levels per tier and the highest tier are read once here; GetNextLv and every
			// text in UpdateText depend on them.
			equipmasterStrengthenRange = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA,
				(int)GameConfigIndex.EQUIP_MASTER_DATA_EQUIPMASTER_STRENGHTEN_RANGE);
			equipmasterStrengthenLvMax = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA,
				(int)GameConfigIndex.EQUIP_MASTER_DATA_EQUIPMASTER_STRENGHTEN_LVMAX);
		}

		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}

		#endregion

		#region Event handlers

		#endregion

		protected override void OnBeforeShow()
		{
			// The list is fetched again on each show, so the panel reflects the latest equipment
			// passed under "EquipMaster".
			Data = UIViewPipeline.Get("EquipMaster") as List<User_equip>;
		}

		public override void UpdateUI()
		{
			base.UpdateUI();

			// lowLevel must be set before CreateCellVo and UpdateText, because both derive the
			// target level from it.
			var uEquip = DataPort.equip.GetLowLevelEquip(Data, 0);
			if (uEquip != null)
			{
				lowLevel = uEquip.lv;
			}

			CreateCellVo();
			UpdateCell();
			UpdateText();
		}

		private void UpdateText()
		{
			// The headline target is the next tier times the range; for example, lowLevel 23 with
			// range 10 gives tier 3 and level 30.
			var nextLevel = GetNextLv(lowLevel) * equipmasterStrengthenRange;
            txtCurrentStrengerEquip.text = Language.Get(12069, new string[]{nextLevel.ToString()});

		    var curEquip = DataPort.equip.GetLowLevelEquip(Data, 0);
			var type = (int)emt;
			// 所有当前部位的装备是否都达到强化大师的最低等级了。
			if (AllEquipAttachMinLevel(Data, type))
			{
				
				txtMin.SetActive(false);
				var levelMax = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX,
					(int)GameConfigIndex.EQUIP_LV_MAX);
				// When the lowest level equals the configured equipment maximum, only the final
				// bonus is shown, together with the completion marker.
				if (lowLevel != levelMax)
				{
				    obj_before.SetActive(true);
				    obj_After.SetActive(true);
                    propComplete.SetActive(false);
				    obj_next.SetActive(true);

					// Integer division gives the current tier; lowLevel 23 with range 10 gives
					// curPlus 2.
					var curPlus = lowLevel/equipmasterStrengthenRange;
					var nextPlus = GetNextLv(lowLevel);


				    var cumPro = Formula.Formula_equipMasterStrengthenProperty(curPlus*equipmasterStrengthenRange);


                    txtCurrentEquipLv.text = Language.Get(12070, new string[] { curPlus.ToString() });
                    txtCurrentEquipPro.text = cumPro.ToStringArray(":", false).ToString("\n");



                    var nextPro = Formula.Formula_equipMasterStrengthenProperty(nextPlus*equipmasterStrengthenRange);


                    txtNextEquipPro.text = nextPro.ToStringArray(":", false).ToString("\n");

                    txtNextEquipLv.text = Language.Get(12070, new string[] { nextPlus.ToString() });
				}
				else
				{
				    obj_before.SetActive(true);
				    obj_After.SetActive(false);
                    obj_next.SetActive(false);
					propComplete.SetActive(true);

				    // The bonus shown at the top is computed for range times the highest tier.
				    var cumPro = Formula.Formula_equipMasterStrengthenProperty(equipmasterStrengthenRange*equipmasterStrengthenLvMax);
					txtCurrentEquipPro.text = cumPro.ToStringArray(":", false)
						.ToString("\n");


                    txtCurrentEquipLv.text = Language.Get(12070,
                        new string[] { GetNextLv(lowLevel).ToString() });
				}
			}
			else
			{
			    // Below the first tier, nothing is shown as current and tier 1 is shown as next,
			    // with its bonus.
			    var curLowLevel = 1;

                var sysPro = Formula.Formula_equipMasterStrengthenProperty(curLowLevel*equipmasterStrengthenRange);

                txtCurrentEquipLv.text = string.Empty;
                txtNextEquipLv.text = Language.Get(12070, new string[]{curLowLevel.ToString()});
                txtCurrentEquipPro.text = string.Empty;


                txtNextEquipPro.text = sysPro.ToStringArray(":", false).ToString("\n");

                obj_After.SetActive(true);
                obj_before.SetActive(true);
                obj_next.SetActive(true);
                propComplete.SetActive(false);
                txtMin.SetActive(true);

			}
		}

		private Property GetDataProperty(int type, int career)
		{
			var pty = new Property();

			var condition = "type=" + type;
			var baseEquipMaster = Singleton.Instance.DBH.SelectFirstDB<Base_equip_master>("base_equip_master", condition,
				string.Empty);
			pty.InitValueFromJson(baseEquipMaster.property, string.Empty, false, false);

			return pty;
		}

		private bool AllEquipAttachMinLevel(List<User_equip> listUE, int type)
		{
			// This is false for an empty list, when no lowest equipment is found, or when the
			// lowest level is under one range (for example, 7 with range 10).
			if (listUE.Count == 0)
			{
				return false;
			}
			var uE = DataPort.equip.GetLowLevelEquip(listUE, type);
			if (uE == null)
			{
				return false;
			}
			if (uE.lv/equipmasterStrengthenRange == 0)
			{
				return false;
			}

			return true;
		}

		private int GetNextLv(int lowLevel)
		{
		    var curPlus = lowLevel/equipmasterStrengthenRange;

		    // For example, with lvMax 5 and range 10, lowLevel 57 gives tier 5, and 5 + 1 is
		    // capped back to 5.
		    int nextPlus = curPlus + 1 > equipmasterStrengthenLvMax ? equipmasterStrengthenLvMax : curPlus + 1;
			return nextPlus;
		}

		/// <summary>
		/// Vos and cells grow to fit Data and are reused after that. Extra entries left over from a
		/// longer earlier list are kept, and their cells are hidden.
		/// </summary>
		private void CreateCellVo()
		{
			if (listCellVo == null)
			{
				listCellVo = new List<EquipStrengthenCellVo>();
			}

			for (int i = 0; i < Data.Count; i++)
			{
				EquipStrengthenCellVo cellVo;
				if (i >= listCellVo.Count)
				{
					cellVo = new EquipStrengthenCellVo();
					listCellVo.Add(cellVo);
				}
				else
				{
					cellVo = listCellVo[i];
				}
				cellVo.uEquip = Data[i];
				// Every row gets the same minLv, the next tier's level, which EquipStrengthenCell
				// uses as the bar's target.
				cellVo.minLv = GetNextLv(lowLevel)*equipmasterStrengthenRange;
			}
		}

		private void UpdateCell()
		{
			if (listCell == null)
			{
				listCell = new List<EquipStrengthenCell>();
			}
			for (int i = 0; i < listCellVo.Count; i++)
			{
				EquipStrengthenCell cell;
				if (i >= listCell.Count)
				{
					cell = (EquipStrengthenCell)Instantiate(pref);
					// Passing false keeps the prefab's local layout under viewContent instead of
					// its world position.
					cell.transform.SetParent(viewContent, false);
					listCell.Add(cell);
				}
				else
				{
					cell = listCell[i];
				}
				cell.Data = listCellVo[i];
				// Cells beyond Data.Count still receive their old Vo but are hidden.
				cell.gameObject.SetActive(i < Data.Count);
			}

		}

		private void Destroy()
		{
			if (listCell != null)
			{
				listCell.Clear();
			}
			listCell = null;

			if (listCellVo != null)
			{
				listCellVo.Clear();
			}
			listCellVo = null;
		}				
	}
