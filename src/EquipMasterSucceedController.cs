/*
 * Fills the equipment master success panel from a dictionary holding the master type and the old
 * and new master levels. The title names the master kind and the new level. Each property gained
 * is shown as a row, with the old value on the left and the new value on the right, and the
 * background grows with the row count. Old and new properties come from the same formula, fed the
 * level times a config value: index 1 for type 0 and index 3 otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipMasterSucceedController : UIViewController<Dictionary<string, object>>
{
	[SerializeField]
	private Text txtStrengthenLv;

	[SerializeField]
	private RectTransform bgTransform;

	[SerializeField]
	private GameObject[] propGameObject;

	[SerializeField]
	private Text[] txtProperty;

	public override void UpdateUI()
	{
		base.UpdateUI();

		int masterType = (int)data["master_type"];
		int career = (int)data["career"];
		int oldLv = (int)data["equipMaster_oldLv"];
		int newLv = (int)data["equipMaster_newLv"];

		//传入 dic[“master_type”]: 0 强化， 1 精炼，2 附魔 
		string lvStr = (masterType == 0? Language.Get(12053) : Language.Get(12054)) + newLv;
		// Master type 0 picks one label text and every other type picks the other; the new level
		// is appended before formatting.
		txtStrengthenLv.text = Language.Get(12055, lvStr);

		//移除之前的值
		foreach (GameObject go in propGameObject)
		{
			go.SetActive(false);
		}


		Property propOld = (masterType==0? Formula.Formula_equipMasterStrengthenProperty(oldLv * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1))
			: Formula.Formula_equipMasterRefineProperty(oldLv *DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3)));
		Property propNew = (masterType == 0 ? Formula.Formula_equipMasterStrengthenProperty(newLv * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1))
			: Formula.Formula_equipMasterRefineProperty(newLv * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3)));

		Dictionary<string, string> propDic = propOld.ToDictionary(false);
		Dictionary<string, string> propNewDic = propNew.ToDictionary(false);

		Dictionary<PropertyField, string> schemeProp = propOld.ToFieldDictionary();
		Dictionary<PropertyField, string> schemeNewProp = propNew.ToFieldDictionary();

		// With no old properties, every left column reads the field name followed by 0.
		if (propDic.Count == 0)
		{
			foreach (PropertyField pf in schemeNewProp.Keys)
			{
				SetPropertyVisible(pf, true, Property.GetFieldName(pf) + ":0", schemeNewProp[pf]);
			}

			SetBgHeight(propNewDic.Count);
		}
		else
		{
			foreach (PropertyField pf in schemeNewProp.Keys)
			{
				SetPropertyVisible(pf, true, Property.GetFieldName(pf) + ":" + schemeProp[pf], schemeNewProp[pf]);
			}

			SetBgHeight(propNewDic.Count);
		}
	}

	/// <summary>
	/// The row index follows the field, from Hp at 0 to DamageReduction at 5, and any other field
	/// falls back to row 0. Row i uses txtProperty[2i] on the left and txtProperty[2i+1] on the
	/// right, so Attack uses 2 and 3.
	/// </summary>
	void SetPropertyVisible(PropertyField propf, bool visible, string leftText = "", string rightText = "")
	{

		int index = 0;
		switch (propf)
		{
			case PropertyField.Hp:
				index = 0;
				break;
			case PropertyField.Attack:
				index = 1;
				break;
			case PropertyField.PDef:
				index = 2;
				break;
			case PropertyField.MDef:
				index = 3;
				break;
			case PropertyField.AdditionalDamage:
				index = 4;
				break;
			case PropertyField.DamageReduction:
				index = 5;
				break;
		}

		GameObject go = propGameObject[index];
		Text leftTxt = txtProperty[2 * index];
		Text rightTxt = txtProperty[2 * index + 1];

		go.SetActive(visible);

		leftTxt.text = leftText;
		rightTxt.text = rightText;

	}

	void SetBgHeight(int count)
	{
		Vector2 bgSize = bgTransform.sizeDelta;

		//200是bg固定不变的值，1个属性是50
		bgSize.y = count * 50 + 200;

		bgTransform.sizeDelta = bgSize;
	}
}
