/*
 * Holds a user's item stack and exposes strengthening values from its item definition. BaseItem
 * finds the entry whose id matches iid in DataPort.item.ListBaseItem and caches it, skipping the
 * search when iid is 0. SetData and Reset clear that cache.
 */
using LitJson;

public class User_item : IEquipStrengthenable
{
	public User_item ()
	{
	}

	public User_item (int iid, int num)
	{
		this.iid = iid;
		this.num = num;
	}

	public User_item (JsonData data)
	{
		SetData (data);
	}

	public int id{ get; set; }

	public int uid{ get; set; }

	public int iid{ get; set; }

	public int num{ get; set; }

	private Base_item baseItem;

	public Base_item BaseItem {
		get {
			if (baseItem == null && iid != 0 && baseItem == null) {
				baseItem = DataPort.item.ListBaseItem.Find (delegate(Base_item d) {
					return d.id == iid;
				});
			}
			return baseItem;
		}
	}

	public void SetData (JsonData data)
	{
		this.id = (int)data ["id"];
		this.uid = (int)data ["uid"];
		this.iid = (int)data ["iid"];
		this.num = (int)data ["num"];
		Reset ();
	}

	public void Reset ()
	{
		this.baseItem = null;
	}

	public User_item Copy ()
	{
		return new User_item () {
			id = this.id,
			uid = this.uid,
			iid = this.iid,
			num = this.num
		};
	}

	public int EquipableId => id;

	/// <summary>
	/// The strengthening properties below read BaseItem, so they need an iid that has a definition.
	/// For items of any type other than 6 they return 0, -1 or 1.
	/// </summary>
	public bool IsCanSthrengthen => BaseItem.type == 6;

	public int EquipStrengthenExp => IsCanSthrengthen ? (int)BaseItem.propertyData ["exp"] : 0;

	public int EquipStrengthenPartType => IsCanSthrengthen ? (int)BaseItem.propertyData ["type"] : -1;

	/// <summary>
	/// multiple parses through its text, so both an integer and a decimal in the JSON work.
	/// </summary>
	public float EquipStrengthenPartExpEx => IsCanSthrengthen ? float.Parse(BaseItem.propertyData ["multiple"].ToString()) : 1f;

	public int EquipStrengthenBaseExp => IsCanSthrengthen ? (int)BaseItem.propertyData ["exp"] : 0;

	public int EquipStrengthenType => 1;
}
