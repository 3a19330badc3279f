/*
 * Renders one row of an equipment list. The row shows either an owned equipment instance
 * (User_equip) or a craftable base equipment (Base_equip), and reports clicks to its owner through
 * onEquip. UpdateUI picks a branch by the exact runtime type of Data. For owned equipment it shows
 * base stats with a green bonus, who wears it, and the equip or unequip button. For base equipment
 * it shows the material count, formula-derived stats and the third button. The public type field
 * records which kind of row was drawn, for readers outside the cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class EquipListCell : UIDataController<object>
{
	//====================================================================================
	// PUBLIC
	//====================================================================================
	public Action<EquipListCell> onEquip;

	//====================================================================================
	// INSPECTOR
	//====================================================================================
	[SerializeField]
	private Button[] btns;
	[SerializeField]
	private Text txtName;
	[SerializeField]
	private Text txtProperty;
	[SerializeField]
	private Text txtEquipHero;
	[SerializeField]
	private RectTransform cCellCon;
	[SerializeField]
	private GameObject imgRecommoned;
	[SerializeField]
	private Image background;
	[SerializeField]
	private GameObject red;
	[SerializeField]
	private Text txtGet;
	[SerializeField]
	private Sprite[] backgroundImage;
	
	//====================================================================================
	// PRIVATE
	//====================================================================================
	private CommonCell cCell;
	public int type;
	#region functions

	public override void UpdateUI()
	{
		base.UpdateUI();
		// The CommonCell is built once inside cCellCon and later reused by swapping its data, so a
		// recycled row does not create a second cell.
		if(cCell == null)
			cCell = CommonCell.Create(cCellCon, data);
		else
			cCell.Data = new CommonCellData(data);
		if (red != null)
			red.SetActive(false);
		// This is an exact type match rather than "is". Data of any other type leaves the texts
		// and buttons as they were.
		if (Data.GetType () == typeof(User_equip)) {
			if (imgRecommoned != null)
				imgRecommoned.SetActive (false);
			User_equip userEquip = Data as User_equip;
			Base_equip baseEquip = userEquip.BaseEquip;

			txtName.text = LanguageKit.GetLabel(baseEquip.name);

			// 属性显示
			Dictionary<string, string> dictBase = userEquip.BaseProperty.ToDictionary(false);
			// The bonus is the total property minus the base property, per key. Keys missing from
			// the bonus show "+0".
			Dictionary<string, string> dictPlus = (userEquip.Property - userEquip.BaseProperty).ToDictionary(false);
			float coefficient = userEquip.RankCoefficient;
			string[] propertyStrings = new string[dictBase.Keys.Count];
			int i = 0;
			foreach (string key in dictBase.Keys) {
				// For example, with base Attack 100 and total 130 the line reads "Attack:100 +30"
				// with the bonus in green. The bonus part appears only when RankCoefficient is
				// above 0.
				propertyStrings [i] = key + ":" + dictBase [key] + (coefficient > 0 ? " <color=green>+" + (dictPlus.ContainsKey (key) ? dictPlus [key] : "0") + "</color>" : string.Empty);
				i++;
			}
			txtProperty.text = propertyStrings.ToString ("\n");
			if (txtEquipHero != null) {
				// 已穿戴装备
				if (userEquip.position > 0) {
					txtEquipHero.gameObject.SetActive (true);
					User_pet userRole = DataPort.user.Role;
					if (userRole != null) {
						txtEquipHero.text = LanguageKit.GetLabel(userRole.BasePet.name);
					}
					btns [0].gameObject.SetActive (false);
					btns [1].gameObject.SetActive (true);
				}
				// 未穿戴装备
				else {
					txtEquipHero.gameObject.SetActive (false);
					btns [0].gameObject.SetActive (true);
					btns[1].gameObject.SetActive (false);
				}
			}
			if (btns.Length > 0)
				 btns [2].gameObject.SetActive (false);
			if (background != null && backgroundImage.Length > 0) {
				background.sprite = backgroundImage [0];
			}
			// A type of 0 marks an owned-equipment row.
			type = 0;
		} 
		else if (Data.GetType () == typeof(Base_equip)) {
			type = 1;
			imgRecommoned.SetActive (true);
			Base_equip baseEquip = Data as Base_equip;

			txtName.text = LanguageKit.GetLabel(baseEquip.name);

			// The first part of compose carries a two-character prefix, which Substring(2) strips
			// to get the id. The prefix is "i_" for an item and "e_" for equipment. For example,
			// "i_305:10" gives iid 305.
			string[] material = baseEquip.compose.ToArray(':', true, true);
			string materialStr = material [0];
			int iid = Convert.ToInt32(material [0].Substring (2));
			int materialNeedNum = Convert.ToInt32 (material [1]);

			if (materialStr.IndexOf ("i_") != -1) {
				User_item userItem = DataPort.item.GetAllUserBag ().Find (d => d.iid == iid);
				if (userItem != null) {
					JsonData userItemData = userItem.BaseItem.propertyData;
					// The required count shown here comes from the item's own "num" property, not
					// from the count in compose.
					int iNumNeedSatisfy = int.Parse (userItemData["num"].ToString());
					txtEquipHero.gameObject.SetActive (true);
					txtEquipHero.text = baseEquip.quality == 1 ? string.Empty : Language.Get(12001) + "：" + userItem.num + "/" + iNumNeedSatisfy;
					if (txtGet != null)
					{
						//品质代表是否是专属合成
						if (baseEquip.quality == 1)
						{
							txtGet.text = Language.Get(12002);
						}
						else
						{
							if (userItem.num < iNumNeedSatisfy)
							{
								txtGet.text = Language.Get(12002);
							}
						}
					}
				} else {
					txtEquipHero.gameObject.SetActive(true);

					// With no matching bag entry, the row shows 0 owned against the base item's
					// "num".
					Base_item baseItemData = DataPort.item.ListBaseItem.Find (d => d.id == int.Parse(material [0].Substring (2)));
					txtEquipHero.text = baseEquip.quality == 1 ? string.Empty : Language.Get(12001) + "：" + 0 + "/" + baseItemData.propertyData["num"];
				}
			} else if (materialStr.IndexOf ("e_") != -1) {
				// A type of 2 marks equipment made from another equipment. Its count text is
				// blanked.
				type = 2;
				txtEquipHero.text = string.Empty;
			}

			//自动获取装备基本属性使用公式求出当前装备的基本属性
			Property p = new Property (baseEquip);

			// The stats are computed from the base equipment's values by Formula_equipProperty,
			// not read from an owned instance.
			p = Formula.Formula_equipProperty(p, 1);

			// 属性显示
			Dictionary<string, string> dict = p.ToDictionary(false);
			string[] propertyStrings = new string[dict.Keys.Count];
			int i = 0;
			foreach (string key in dict.Keys)
			{
				propertyStrings[i] = key + ":" + dict[key];
				i++;
			}
			txtProperty.text = propertyStrings.ToString("\n");

			// Base-equipment rows show only btns[2] and use the second background sprite. Owned
			// rows use the first.
			btns [0].gameObject.SetActive (false);
			btns [1].gameObject.SetActive (false);
			btns [2].gameObject.SetActive (true);
			if (background != null && backgroundImage.Length > 0) {
				background.sprite = backgroundImage [1];
			}
		}
	}

	#region messages
	void OnDestroy()
	{
		// Dropping the callback means a destroyed row no longer holds the list's handler. The
		// shared CommonCell is cleared as well.
		onEquip = null;
		if (cCell != null)
			cCell.Clear();
	}
	#endregion

	#region public
	public void OnEquipClick()
	{
		// The click goes to whatever handler the list assigned. With none assigned, nothing
		// happens.
		if (onEquip != null)
			onEquip(this);
	}
	#endregion

	#region accessors
	/// <summary>
	/// Gets the cell container.
	/// </summary>
	/// <returns>The cell container.</returns>
	public RectTransform GetComCellContainer()
	{
		return cCellCon;
	}
	#endregion
	#endregion
}
