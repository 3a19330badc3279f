/*
 * Holds the charge list built from server JSON. Each Load replaces the whole list, accepting one
 * record or an array.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// 充值模块
/// </summary>
public class Port_Charge 
{
	public List<User_artifact> queueNotSort = new List<User_artifact>();
	public Dictionary<int, User_artifact> queue = new Dictionary<int, User_artifact> ();
	
	
	public event System.Action onValueChanged;

	private List<Base_charge> listBaseCharge;

	~Port_Charge()
	{
		onValueChanged = null;
	}

	public void Load(LitJson.JsonData jsonData){

		// A new list on every Load drops entries from earlier loads.
		listBaseCharge = new List<Base_charge>();
		Base_charge baseCharge ;
		if (jsonData.IsArray) {

			for (int i = 0; i < jsonData.Count; i++) {

				baseCharge =  new Base_charge (jsonData[i]);
				listBaseCharge.Add(baseCharge);
			}
			
		} else {
			baseCharge = new Base_charge (jsonData);
			listBaseCharge.Add(baseCharge);

		}

	}

	/// <summary>
	/// Returns null before the first Load. Otherwise it returns the live list itself, not a copy.
	/// </summary>
	public List<Base_charge> GetListBaseCharge(){
	
		return listBaseCharge ;

	}
	
}
