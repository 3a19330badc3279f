/*
 * Shows one piece of equipment as a name label, a list of property lines and an icon cell that is
 * created once under transformCell and then reused. A User_equip also gets a green bonus on each
 * base property line, taken from the gap between its current and base properties, but only when
 * its rank coefficient is above zero. A Base_equip shows only base values. UpdateUINull hides all
 * three parts.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class EquipDataCellVo
{
	public object equipData;

	public EquipDataCellVo() { }

	public EquipDataCellVo(object data)
	{
		equipData = data;
	}
}

public class EquipDataCell : UIViewController<EquipDataCellVo>
{
	[SerializeField]
	private Text txtName;

	[SerializeField]
	private Text txtProperty;

	[SerializeField]
	private Transform transformCell;

	private CommonCell cell;

	private void Start()
	{

	}

	private void Update()
	{

	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		txtName.gameObject.SetActive(true);
		txtProperty.gameObject.SetActive(true);
		// The icon cell is built on the first update only, and later updates just swap its data,
		// so no duplicate cells pile up under transformCell.
		if (cell == null)
		{
			cell = CommonCell.Create(transformCell, new CommonCellData(Data.equipData));
		}
		else
		{
			cell.Data = new CommonCellData(Data.equipData);
		}
		cell.gameObject.SetActive(true);
		// This is an exact type match, so any other type (subclasses too) leaves both labels as
		// they were.
		if (data.equipData.GetType() == typeof(User_equip))
		{
			User_equip ue = Data.equipData as User_equip;
			Base_equip be = ue.BaseEquip;
			txtName.text = LanguageKit.GetLabel(be.name);
			var baseProp = ue.BaseProperty.ToDictionary();
			var propDiff = (ue.Property - ue.BaseProperty).ToDictionary();
			var rankValue = ue.RankCoefficient;
			string[] props = new string[baseProp.Keys.Count];
			int index = 0;
			foreach (string key in baseProp.Keys)
			{
				// For example, key "atk" with base 100, diff 20 and rankValue above 0 gives
				// "atk:100 <color=green>+20</color>". If propDiff lacks the key, "+0" is shown.
				props[index] = key + ":" + baseProp[key] + (rankValue > 0 ? " <color=green>+" + (propDiff.ContainsKey(key) ? propDiff[key] : "0") + "</color>" : string.Empty);
				index++;
			}
			txtProperty.text = props.ToString("\n");
		}
		else if (data.equipData.GetType() == typeof(Base_equip))
		{
			var be = Data.equipData as Base_equip;
			txtName.text = LanguageKit.GetLabel(be.name);
			var baseProp = new Property(be).ToDictionary();
			string[] props = new string[baseProp.Keys.Count];
			int index = 0;
			foreach (string key in baseProp.Keys)
			{
				props[index] = key + ":" + baseProp[key];
				index++;
			}
			txtProperty.text = props.ToString("\n");
		}
	}

	public override void UpdateUINull()
	{
		base.UpdateUINull();
		txtName.gameObject.SetActive(false);
		txtProperty.gameObject.SetActive(false);
		// The icon cell may not exist yet if the data was never set.
		if (cell != null)
		{
			cell.gameObject.SetActive(false);
		}
	}
}
