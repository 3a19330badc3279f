/*
 * Holds the player's single fetter record loaded from server JSON and computes the stat bonus a
 * pet gets from its fetters, reading fetter definitions lazily from the base_fetters table. Load
 * updates the record, raising onValueChanged for each element and onValueChangedN once afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class Port_Fetter
{
	public event Action<User_fetters> onValueChanged;
	public event Action onValueChangedN;
	#region 静态数据对象
	private User_fetters userFetters;
	private List<Base_fetters> listFetters;
	private List<Base_fetters_restraint> listFettersRestraint;
	#endregion

	#region 静态数据对象属性
	public List<Base_fetters> ListFetters
	{
		get
		{
			// Loaded on first access and cached for the life of the object.
			if (listFetters == null) listFetters = Singleton.Instance.DBH.SelectDB<Base_fetters>("base_fetters", "1", string.Empty);
			return listFetters;
		}
	}

	public List<Base_fetters_restraint> ListFettersRestraint
	{
		get
		{
			if (listFettersRestraint == null) listFettersRestraint = Singleton.Instance.DBH.SelectDB<Base_fetters_restraint>("base_fetters_restraint", "1", string.Empty);
			return listFettersRestraint;
		}
	}
	#endregion

	public Port_Fetter()
	{
	}

	~Port_Fetter()
	{
		onValueChanged = null;
		onValueChangedN = null;
	}

	private void OnDestroy()
	{
		listFetters = null;
		listFettersRestraint = null;
	}

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserEquip(jsonData[i]);
			}
		}
		else
		{
			AddUserEquip(jsonData);
		}
		if (onValueChangedN != null)
		{
			onValueChangedN();
		}
	}

	/// <summary>
	/// 添加User_fetters
	/// </summary>
	/// <param name="jsonData">Json data.</param>
	void AddUserEquip(JsonData jsonData)
	{
		// Only one User_fetters is kept; for an array passed to Load, each later element is
		// applied to the same object.
		if (userFetters == null) userFetters = new User_fetters(jsonData);
		else userFetters.SetData(jsonData);
		if (onValueChanged != null)
		{
			onValueChanged(userFetters);
		}
	}

	public int GetUserFetterLv(int fid)
	{
		// Fetter ids are 1-based, so fid 1 reads lv[0].
		return int.Parse(userFetters.lv[fid - 1]);
	}

	/// <summary>
	/// 获取羁绊属性
	/// </summary>
	public Property GetFetterProperty(User_pet userPet, bool _isPlayer, User_fetters _userFetter = null)
	{
		Property property = new Property();
		// Returns null for a non-player with no record, or when the record has no fid or lv data.
		if (!_isPlayer && _userFetter == null)
			return null;

		if (_isPlayer) _userFetter = this.userFetters;

		if (_userFetter.fid == null || _userFetter.lv == null) {
			return null;
		}

		string[] fetterId = userPet.BasePet.fettersid.ToArray(',');
		int len = fetterId.Length;
		Base_fetters _modelFetters = null;
		for (int i = 0; i < len; i++)
		{
			int index = int.Parse(fetterId[i]) - 1;
			int lv;
			// Fetter ids past the end of lv count as level 0 and add nothing.
			if (_userFetter.lv.Length <= index)
			{
				lv = 0;
			}
			else
			{
				lv = int.Parse(_userFetter.lv[index]);
			}
			if (lv > 0)
			{
				_modelFetters = ListFetters.Find(d => d.id == int.Parse(fetterId[i]));
				Property p = new Property();
				p.InitValueFromJson(_modelFetters.prop, "%", true,false);

				Property pup = new Property ();
				pup.InitValueFromJson (_modelFetters.prop_up, "%", false,false);

				// Level 1 gives the base prop, and each further level adds prop_up once, so level
				// 3 yields prop + 2 × prop_up.
				property += p + pup * (lv - 1);

			}
		}
		property._isUpRate = true;
		return property;
	}
}

/// <summary>
/// Plain data holder with no logic of its own.
/// </summary>
public class HeroPetFetterData{
	public int sortId;
	public int status;
	public int type;
	public string heros;
	public Property property;
	public Property propertyNext;
	public string name;
	public string info;
	public int lv;
	public string lvup;
	public int fetterId;
	public Base_fetters baseFetters;
}
