/*
 * Shows result panels after equipment upgrades: one-key level-up, single level-up, and refine.
 * Each outer view forwards its dictionary to the inner controllers and shows the master panel only
 * when the dictionary contains "master_type", hiding it otherwise. The inner controllers read
 * before and after values from fixed keys. They read the server reply under "json" for the crit
 * count and the gold spent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;

public class EquipUpLvOneKeySucceed : UIViewController<Dictionary<string, object>>
{
	#region SerializeField
	[SerializeField]
	private EquipUpLvOneKeySucceedController equipUpLvOneKeySucceedController;
	[SerializeField]
	private EquipMasterSucceedController equipMasterSucceedController;
	#endregion

	#region UIViewController
	public override void UpdateUI()
	{
		base.UpdateUI ();
		equipUpLvOneKeySucceedController.Data = Data;
		if (Data.ContainsKey ("master_type")) {
			equipMasterSucceedController.Data = Data;
		} else {
			equipMasterSucceedController.gameObject.SetActive (false);
		}
	}
	#endregion
}

public class EquipUpLvOneKeySucceedController : UIViewController<Dictionary<string, object>>
{
	#region SerializeField
	[SerializeField]
	private Text[] txtProp;
	[SerializeField]
	private Text txtCritNumCoin;
	[SerializeField]
	private RectTransform[] transPropArrow;
	[SerializeField]
	private RectTransform[] transPropCon;
	#endregion

	#region UIViewController
	public override void UpdateUI()
	{
		base.UpdateUI();
		// This expects the keys property_pre, property and json. With "as", a value of another
		// type becomes null.
		Property propertyPre = data["property_pre"] as Property;
		Property property = data["property"] as Property;

		Dictionary<string, string> dictionaryPre = propertyPre.ToDictionary(false);
		Dictionary<string, string> dictionary = property.ToDictionary(false);
		string[] propertyStringsPre = new string[dictionaryPre.Keys.Count];
		// Both arrays are sized by the before-dictionary. The after-dictionary must contain every
		// one of its keys, or the lookup throws.
		string[] propertyStrings = new string[dictionaryPre.Keys.Count];
		int i = 0;
		// 属性显示
		foreach (string key in dictionaryPre.Keys)
		{
			propertyStringsPre[i] = key + ": " + dictionaryPre[key];
			propertyStrings[i] = dictionary[key];
			i++;
		}
		switch(i)
		{
		case 1 :
			transPropArrow[0].SetHeight(41);
			txtProp[0].text = propertyStringsPre[0];
			txtProp[1].text = propertyStrings[0];
			transPropCon[0].SetAnchorPositionX(0);
			transPropCon[1].gameObject.SetActive(false);
			break;
		case 2 :
			transPropArrow[0].SetHeight(82);
			txtProp[0].text = propertyStringsPre[0] + "\n" + propertyStringsPre[1];
			txtProp[1].text = propertyStrings[0] + "\n" + propertyStrings[1];
			transPropCon[0].SetAnchorPositionX(0);
			transPropCon[1].gameObject.SetActive(false);
			break;
		case 3 :
			transPropArrow[0].SetHeight(82);
			transPropArrow[1].SetHeight(41);
			txtProp[0].text = propertyStringsPre[0] + "\n" + propertyStringsPre[1];
			txtProp[1].text = propertyStrings[0] + "\n" + propertyStrings[1];
			txtProp[2].text = propertyStringsPre[2];
			txtProp[3].text = propertyStrings[2];
			break;
		case 4 :
			transPropArrow[0].SetHeight(82);
			transPropArrow[1].SetHeight(82);
			txtProp[0].text = propertyStringsPre[0] + "\n" + propertyStringsPre[1];
			txtProp[1].text = propertyStrings[0] + "\n" + propertyStrings[1];
			txtProp[2].text = propertyStringsPre[2] + "\n" + propertyStringsPre[3];
			txtProp[3].text = propertyStrings[2] + "\n" + propertyStrings[3];
			break;
		default :
			break;
		}
		LitJson.JsonData j_receive = data["json"] as LitJson.JsonData;
		// A line is appended only when the reply carries that key.
		if (j_receive.Contains("crit"))
			txtCritNumCoin.text += String.Format(LanguageKit.GetLabel("本次强化暴击  {0}次"), j_receive["crit"].ToString()) + "\n";
		if (j_receive.Contains("costGold"))
			txtCritNumCoin.text += String.Format(LanguageKit.GetLabel("总共花费  {0}金币"), j_receive["costGold"].ToString()) + "\n";
	}
	#endregion
}
public class EquipUpLvSucceed : UIViewController<Dictionary<string, object>>
{
	#region SerializeField
	[SerializeField]
	EquipUpLvSucceedController equipLv;
	[SerializeField]
	EquipMasterSucceedController equipMasterSucceed;
	#endregion

	#region UIViewController
	public override void UpdateUI()
	{
		base.UpdateUI();

		if (Data.ContainsKey ("master_type")) {
			equipMasterSucceed.Data = Data;
		} else {
			equipMasterSucceed.gameObject.SetActive (false);
		}
	}
	#endregion
}

public class EquipUpLvSucceedController : UIViewController<Dictionary<string, object>>
{
	#region SerializeField
	[SerializeField]
	Text[] txtLv;
	[SerializeField]
	Text[] txtProp;
	[SerializeField]
	Text txtCritNumCoin;
	[SerializeField]
	RectTransform transPropArrow;
	#endregion

	#region UIViewController
	public override void UpdateUI()
	{
		base.UpdateUI();
		User_equip userEquipPre = data["user_equip_pre"] as User_equip;
		User_equip userEquip = data["user_equip"] as User_equip;
		// 等级变化
		txtLv[0].text = Language.Get(12025, new string[] { userEquipPre.lv.ToString() });
		txtLv[1].text = userEquip.lv.ToString();
		// 属性变化
		Dictionary<string, string> dictionaryPre = userEquipPre.Property.ToDictionary(false);
		Dictionary<string, string> dictionary = userEquip.Property.ToDictionary(false);
		string[] propertyStringsPre = new string[dictionaryPre.Keys.Count];
		string[] propertyStrings = new string[dictionaryPre.Keys.Count];
		int i = 0;
		// 属性显示
		foreach (string key in dictionaryPre.Keys)
		{
			propertyStringsPre[i] = key + ": " + dictionaryPre[key];
			propertyStrings[i] = dictionary[key];
			++i;
		}
		txtProp[0].text = propertyStringsPre.ToString("\n");
		txtProp[1].text = propertyStrings.ToString("\n");
		// The arrow grows 41 per property line. For example, 3 properties give a height of 123.
		transPropArrow.SetHeight(41 * propertyStrings.Length);
		LitJson.JsonData j_receive = data["json"] as LitJson.JsonData;
		if (j_receive.Contains("crit"))
			txtCritNumCoin.text += Language.Get(12023, new string[] { j_receive["crit"].ToString() });
		if (j_receive.Contains("costGold"))
			txtCritNumCoin.text += Language.Get(12024, new string[] { j_receive["costGold"].ToString() });
	}

	protected override System.Object GetPinelineData ()
	{
		// This controller takes its data from the pipeline entry "EquipUpLvSucceed", not from the
		// outer view.
		return UIViewPipeline.Get ("EquipUpLvSucceed");
	}
	#endregion
}

public class EquipUpRefineSucceed : UIViewController<Dictionary<string, object>>
{
	#region SerializeField
	[SerializeField]
	EquipUpRefineSucceedController equipUpRefineSucceedController;
	[SerializeField]
	EquipMasterSucceedController emsc;
	#endregion

	public override void UpdateUI()
	{
		base.UpdateUI();
		equipUpRefineSucceedController.Data = Data;
		if (Data.ContainsKey ("master_type")) 
		{
			emsc.Data = Data;
		} 
		else 
		{
			emsc.gameObject.SetActive(false);
		}
	}
}

public class EquipUpRefineSucceedController : UIViewController<Dictionary<string, object>>
{
	#region SerializeField
	[SerializeField]
	private RectTransform bgTransform;
	[SerializeField]
	private GameObject[] propGameObject;
	[SerializeField]
	private Text[] txtProperty;
	#endregion

	#region UIViewController
	public override void UpdateUI()
	{
		base.UpdateUI();
		User_equip userEquipPre = data["user_equip_pre"] as User_equip;
		// The previous snapshot is changed in place: its energy is set to 0 before its Property is
		// read.
		userEquipPre.energy = 0;
		User_equip userEquip = data["user_equip"] as User_equip;

		// 属性变化
		Dictionary<string, string> dictionaryPre = userEquipPre.Property.ToDictionary(false);
		Dictionary<string, string> dictionary = userEquip.Property.ToDictionary(false);
		Dictionary<PropertyField, string> dictionaryPropPre = userEquipPre.Property.ToFieldDictionary();
		Dictionary<PropertyField, string> dictionaryProp = userEquip.Property.ToFieldDictionary();
		// Every row is hidden first. Only the fields present after refining are shown again.
		foreach (GameObject obj in propGameObject) {
			obj.SetActive(false);
		}
		// An empty before-dictionary shows each field as "name:0" against its new value. Otherwise
		// each after-field must also exist in the before-dictionary.
		if (dictionaryPre.Count == 0) {
			foreach (PropertyField propF in dictionaryProp.Keys) {
				SetPropertyVisible (propF, true, Property.GetFieldName(propF) + ":" + "0", dictionaryProp[propF]);
			}
			SetBgHeight(dictionary.Count);
		} else {
			foreach (PropertyField propF in dictionaryProp.Keys) {
				SetPropertyVisible (propF, true, Property.GetFieldName(propF) + ":" + dictionaryPropPre[propF], dictionaryProp[propF]);
			}
			SetBgHeight(dictionary.Count);
		}
	}
	#endregion

	#region Functions
	void SetPropertyVisible(PropertyField propf, bool visible, string leftText = "", string rightText = "") {
		int index = 0;

		// Each field maps to a row slot from 0 to 5. txtProperty stores left and right texts in
		// pairs, so row n uses entries 2n and 2n+1. For example, MDef uses row 3 and texts 6 and
		// 7.
		switch (propf) {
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

		GameObject propGo = propGameObject[index];
		Text txtLeft = txtProperty[2 * index];
		Text txtRight = txtProperty[2 * index + 1];
		propGo.SetActive (visible);
		txtLeft.text = leftText;
		txtRight.text = rightText;
	}
	void SetBgHeight(int count) {
		Vector2 vec = bgTransform.sizeDelta;
		// The height is 50 per visible row plus 200. For example, 4 rows give 400.
		vec.y = count * 50 + 200;
		bgTransform.sizeDelta = vec;
	}
	#endregion
}
