/*
 * Renders one equipment entry from the bound User_equip: the name, one line per base stat with an
 * optional bonus, a shared common cell and up to four gem slots. UpdateUI fills everything when
 * Data is set. UpdateUINull blanks the texts and hides the container and the slots. The change
 * button stays hidden in both. OnClickChangeEquip passes the current equipment to whatever was
 * assigned to changeEquip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;


public class EquipInfoCell : UIViewController<User_equip>
{
	[SerializeField]
	private Text txtEquipName;
	[SerializeField]
	private Text txtEquipProperty;
	[SerializeField]
	private Button btnEquipChange;
	[SerializeField]
	private Transform cCellCon;
	private CommonCell cCell;

	[SerializeField]
	private EquipStoneSlotCell[] equipStoneSlotCell;
	private EquipStoneSlotCellVo[] equipStoneSlotCellVo;
	public Action<User_equip> changeEquip;
	[SerializeField]
	private GameObject red;

	void Start(){}
	void Update(){}

	#region implemented abstract members of UIViewController

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		btnEquipChange.gameObject.SetActive (false);
		cCellCon.gameObject.SetActive (true);
		// The common cell is created once under its container. Later updates only give it new
		// data, so repeated updates reuse one instance.
		if (cCell == null) {
			cCell = CommonCell.Create (cCellCon,Data);
		} else {
			cCell.Data = new CommonCellData (Data);
		}
		{
			User_equip _equip = this.Data;
			Base_equip _baseEquip = _equip.BaseEquip;
			txtEquipName.text = LanguageKit.GetLabel(_baseEquip.name);
			Dictionary<string,string> _baseProperty = _equip.BaseProperty.ToDictionary (false);
			// The bonus per stat is the total minus the base. With base atk 100 and total 130 the
			// line reads "atk:100 +30". The bonus part is added only when RankCoefficient is above
			// zero, and a stat missing from the bonus map shows +0.
			Dictionary<string,string> _plusProperty = (_equip.Property - _equip.BaseProperty).ToDictionary (false);
			float _rankCoe = _equip.RankCoefficient;
			string[] _results= new string[_baseProperty.Keys.Count];
			int nk = 0;
			foreach (string _key in _baseProperty.Keys) {
				_results[nk] = _key + ":" + _baseProperty[_key]
						+ (_rankCoe > 0 ? " <color=#a5ffa7ff>+" + (_plusProperty.ContainsKey (_key) ? _plusProperty [_key] : "0")
					+ "</color>" : string.Empty);
				nk ++;
			}
			txtEquipProperty.text = StringExtensions.ToString (_results,"\n");
		}
		if (equipStoneSlotCellVo == null) {
			equipStoneSlotCellVo = new EquipStoneSlotCellVo[4];
		}
		int _len = Data.Gems.Count;
		int _slot = Data.BaseEquipLv.slot;
		// Always walks four slots, so the serialized array needs at least four cells. Cells at or
		// above the equipment's slot count are hidden; for example, slot 2 shows slots 0 and 1.
		for (int i = 0; i < 4; i++) {
			if (equipStoneSlotCellVo [i] == null) {
				equipStoneSlotCellVo [i] = new EquipStoneSlotCellVo ();
			}
			equipStoneSlotCellVo [i].equip = this.Data;
			equipStoneSlotCellVo [i].position = i;
			equipStoneSlotCell [i].Data = equipStoneSlotCellVo [i];
			if (i < _slot) {
				equipStoneSlotCell [i].gameObject.SetActive (true);
			} else {
				equipStoneSlotCell [i].gameObject.SetActive (false);
			}
		}
	}

	private void UpdateReadMessage(){
		List<User_equip> results = DataPort.equip.GetUserEquipList(Data.BaseEquip.career,Data.BaseEquip.type,false);
		int index = results.FindIndex(d=>d.BaseEquip.quality > Data.BaseEquip.quality);
		if(red != null){
			red.SetActive( index == -1 ? false : true);
		}
	}

	public override void UpdateUINull ()
	{
		base.UpdateUINull ();
		btnEquipChange.gameObject.SetActive (false);
		cCellCon.gameObject.SetActive (false);
		txtEquipProperty.text = string.Empty;
		txtEquipName.text = string.Empty;
		foreach (EquipStoneSlotCell _slotCell in equipStoneSlotCell) {
			_slotCell.gameObject.SetActive (false);
		}
	}
	#endregion

	void OnDestroy ()
	{
		changeEquip = null;
		equipStoneSlotCellVo = null;
	}

	public void OnClickChangeEquip(){
		if(changeEquip != null){
			changeEquip(Data);
		}
	}

}
