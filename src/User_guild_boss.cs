/*
 * Holds one member's guild boss entry from a JSON object, writing only the keys present. Integers
 * parse through their text form, and count is kept as text.
 */
using System.Collections;
using LitJson;

public class User_guild_boss
{
	public User_guild_boss ()
	{
	}

	public User_guild_boss (JsonData data)
	{
		SetData (data);
	}

	public int gid{ get; set; }

	public int uid{ get; set; }

	public string name{ get; set; }

	public int lv{ get; set; }

	public int fight{ get; set; }

	public int vip{ get; set; }

	public string count{ get; set; }

	public int num{ get; set; }

	public int rank{ get; set; }

	public string challenge{ get; set; }

	public int hitBoss{ get; set; }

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
		if (idict.Contains ("lv")) {
			lv = int.Parse (data ["lv"].ToString ());
		}
		if (idict.Contains ("fight")) {
			fight = int.Parse (data ["fight"].ToString ());
		}
		if (idict.Contains ("vip")) {
			vip = int.Parse (data ["vip"].ToString ());
		}
		if (idict.Contains ("count")) {
			// count is stored as the value's text, so a JSON number arrives as its digits.
			count = data ["count"].ToString ();
		}
		if (idict.Contains ("num")) {
			num = int.Parse (data ["num"].ToString ());
		}
		if (idict.Contains ("rank")) {
			rank = int.Parse (data ["rank"].ToString ());
		}
		if (idict.Contains ("challenge")) {
			challenge = (string)data ["challenge"];
		}
		// Unlike the other fields, hitBoss does not keep its earlier value when the key is absent.
		// Every SetData call without it sets hitBoss to -1, so a partial update resets it.
		if (idict.Contains ("hitBoss")) {
			hitBoss = int.Parse (data ["hitBoss"].ToString ());
		} else {
			hitBoss = -1;
		}
	}
}
