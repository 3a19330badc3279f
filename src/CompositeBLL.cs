using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The furnace: composing soul stones (type 0) and bibles (type 1) by the base_composite recipes,
/// and breaking things down.
/// </summary>
public class CompositeBLL
{
	private List<Base_composite> listBase;

	public List<Base_composite> ListBase
	{
		get
		{
			if (listBase == null)
			{
				listBase = Singleton.Instance.DBH.SelectDB<Base_composite>("base_composite", string.Empty, string.Empty);
			}
			return listBase;
		}
	}

	/// <summary>
	/// The recipe of a type for materials of one quality, or null.
	/// </summary>
	public Base_composite getBaseByQualityAndType(int type, int quality)
	{
		return ListBase.Find(d => d.type == type && d.need_q == quality);
	}

	public List<Base_composite> getBaseByType(int type)
	{
		return ListBase.FindAll(d => d.type == type);
	}

	/// <summary>
	/// Composes from the materials in ids (comma separated) by the recipe type.
	/// </summary>
	public void Composite(string type, string ids, Action<JsonData> cb)
	{
		JsonData jd = new JsonData();
		jd["type"] = type;
		jd["sub"] = ids;
		SocketController.api("Composite.Composite", jd, cb, true);
	}

	/// <summary>
	/// Breaks down the goods in sub ("kind_id:num", comma separated).
	/// </summary>
	public void Decomposite(string sub, Action<JsonData> cb)
	{
		JsonData jd = new JsonData();
		jd["sub"] = sub;
		SocketController.api("Composite.Decomposite", jd, cb, true);
	}

	/// <summary>
	/// The luck the chosen materials add: the prob of each item that carries one.
	/// </summary>
	public float LuckTotal(List<object> materials)
	{
		float luck = 0f;
		for (int i = 0; i < materials.Count; i++)
		{
			User_item item = materials[i] as User_item;
			if (item == null || item.BaseItem == null || item.BaseItem.propertyData == null)
			{
				continue;
			}
			if (((IDictionary)item.BaseItem.propertyData).Contains("prob"))
			{
				luck += float.Parse(item.BaseItem.propertyData["prob"].ToString()) * item.num;
			}
		}
		return luck;
	}
}
