/*
 * Holds one user's dice-guess state from the server and works out how many rolls remain. SetData
 * copies only the keys present in the JSON object, so a partial update leaves the other properties
 * untouched. GetLeastCount and GetVipLeastCount both read the CRAPS_TIMES row of base_guild_craps
 * and the current user's VIP row before computing.
 */
using System.Collections;
using LitJson;

public class User_gameGuess
{
	public User_gameGuess ()
	{
	}

	public User_gameGuess (JsonData jsondata)
	{
		SetData (jsondata);
	}

	public int num{ get; set; }

	public int win{ get; set; }

	public int serialWin{ get; set; }

	public string award{ get; set; }

	public int awardMax{ get; set; }

	public int extraNum{ get; set; }

	public int awardToday{ get; set; }
	public string name{ get; set; }

	/// <summary>
	/// Each value is taken with a direct cast, so num, win and the other integers must arrive as
	/// JSON integers, and award and name must arrive as JSON strings.
	/// </summary>
	public void SetData (JsonData jdata)
	{
		if (((IDictionary)jdata).Contains ("num")) {
			num = (int)jdata ["num"];
		}
		if (((IDictionary)jdata).Contains ("win")) {
			win = (int)jdata ["win"];
		}
		if (((IDictionary)jdata).Contains ("serialWin")) {
			serialWin = (int)jdata ["serialWin"];
		}
		if (((IDictionary)jdata).Contains ("award")) {
			award = (string)jdata ["award"];
		}
		if (((IDictionary)jdata).Contains ("awardMax")) {
			awardMax = (int)jdata ["awardMax"];
		}
		if (((IDictionary)jdata).Contains ("extraNum")) {
			extraNum = (int)jdata ["extraNum"];
		}
		if (((IDictionary)jdata).Contains ("awardToday")) {
			awardToday = (int)jdata ["awardToday"];
		}
		if (((IDictionary)jdata).Contains ("name")) {
			name = (string)jdata ["name"];
		}
	}

	public int GetLeastCount ()
	{
		Base_guild_craps res = Singleton.Instance.DBH.SelectFirstDB<Base_guild_craps> ("base_guild_craps", "type='CRAPS_TIMES'");
		Base_vip vip = DataPort.vip.SelectFirstBase (DataPort.user.GetUser ().vip);
		// The limit is stored as text, so int.Parse throws if the row's value is not a whole
		// number.
		int count = int.Parse (res.value);

		// Returns the rolls left before num reaches the daily limit (CRAPS_TIMES plus extraNum),
		// or zero once it is reached, so it is never negative; with limit 5, extraNum 1 and num 4
		// it gives 2.
		if (num >= count + extraNum) {
			return 0;
		} else {
			return (count + extraNum) - num;
		}
	}

	public int GetVipLeastCount ()
	{
		Base_guild_craps res = Singleton.Instance.DBH.SelectFirstDB<Base_guild_craps> ("base_guild_craps", "type='CRAPS_TIMES'");
		Base_vip vip = DataPort.vip.SelectFirstBase (DataPort.user.GetUser ().vip);
		int count = int.Parse (res.value);
		// Counts from the VIP row's crapsNum instead. With crapsNum 3 and extraNum 1 it returns 2,
		// and it drops below zero once extraNum passes crapsNum.
		int ncount = vip.crapsNum - extraNum;
		return ncount;
	}
}
