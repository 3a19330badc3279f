/*
 * Requests first-charge awards from the server and checks whether an award appears in the loaded
 * first-charge data.
 */
using UnityEngine;
using System;
using LitJson;

public class PortFirstChargeAward : IPort {
	public string award;
	public PortFirstChargeAward(string _award){
		award=_award;
	}
	/// <summary>
	/// Sends an empty payload to Recharge.GetFirstChargeAwards; CB receives the server's JSON
	/// reply.
	/// </summary>
	public void getAwardToSever(Action<JsonData>CB){
		JsonData jd = new JsonData();
		SocketController.api("Recharge.GetFirstChargeAwards",jd,CB,true);
	}
	public void Destroy() {
	}

	/// <summary>
	/// Reads DataPort.firstCharge.award rather than the award field, splits it on commas dropping
	/// empty entries, and matches by substring, so "12" matches an entry "112".
	/// </summary>
	public bool IsHaveItem(string award)
	{
		string[] strs = DataPort.firstCharge.award.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
		for (int i=0;i<strs.Length;i++)
		{
			if (strs[i].Contains(award))
			{
				return true;
			}
		}
		return false;
	}
}
