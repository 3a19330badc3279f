/*
 * Holds one guild manito entry built from a JSON object, including the nested pet and dress
 * records.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class User_guild_manito
{
	public User_guild_manito ()
	{
	}

	public User_guild_manito (JsonData data)
	{
		SetData (data);
	}

	public int gid{ get; set; }

	public int uid{ get; set; }

	public string name{ get; set; }

	public int fight{ get; set; }

	public int fight_show{ get; set; }

	public int num{ get; set; }

	public int extraNum{ get; set; }

	public string[] manitoRole{ get; set; }

	public long datetime{ get; set; }

	public User_pet user_pet{ get; set; }

	public List<User_dress> user_dress{ get; set; }

	public void SetData (JsonData data)
	{
		IDictionary idict = (IDictionary)data;
		if (idict.Contains ("gid")) {
			gid = int.Parse (data ["gid"].ToString ());
		}
		if (idict.Contains ("uid")) {
			uid = int.Parse (data ["uid"].ToString ());
		}
		if (idict.Contains ("name")) {
			name = (string)data ["name"];
		}
		if (idict.Contains ("fight")) {
			fight = int.Parse (data ["fight"].ToString ());
		}
		if (idict.Contains ("fight_show")) {
			fight_show = int.Parse (data ["fight_show"].ToString ());
		}
		if (idict.Contains ("num")) {
			num = int.Parse (data["num"].ToString ());
		}
		if (idict.Contains ("extraNum")) {
			extraNum = int.Parse (data ["extraNum"].ToString ());
		}
		if (idict.Contains ("manitoRole")) {
			// Split keeps empty pieces, so an empty string gives one empty entry and "1,,2" gives
			// three.
			manitoRole = data ["manitoRole"].ToString ().Split (',');
		}
		if (idict.Contains ("datetime")) {
			// datetime parses as a long, so values beyond the int range fit.
			datetime = long.Parse (data ["datetime"].ToString ());
		}
		// 宠物
		if (idict.Contains ("user_pet")) {
			// An absent user_pet keeps the earlier pet, but user_dress is always replaced below.
			user_pet = new User_pet(data["user_pet"]);
		}
		// A fresh list is built on every call, so an object without user_dress leaves an empty
		// list rather than the earlier dresses. Each array element becomes one User_dress, in
		// order.
		List<User_dress> listDress = new List<User_dress> ();
		if (idict.Contains ("user_dress")) {
			for (int i = 0; i < data ["user_dress"].Count; i++) {
				User_dress userDress = new User_dress (data ["user_dress"] [i]);
				listDress.Add (userDress);
			}
		}
		user_dress = listDress;
	}
}
