/*
 * Holds one gold pointing record built from a JSON object that must carry all six keys.
 */
using LitJson;

public class User_gold_pointing
{
	public User_gold_pointing (JsonData json)
	{
		SetData (json);
	}

	public int id{ get; set; }

	public int uid{ get; set; }

	public int spar{ get; set; }

	public int gold{ get; set; }

	public int multiple{ get; set; }

	public int timeStamp{ get; set; }

	public void SetData (JsonData json)
	{
		this.id = (int)json ["id"];
		// uid goes through its text form, so a JSON number and a numeric string both parse. The
		// other fields need JSON integers.
		this.uid = int.Parse (json ["uid"].ToString ());
		this.spar = (int)json ["spar"];
		this.gold = (int)json ["gold"];
		this.multiple = (int)json ["multiple"];
		this.timeStamp = (int)json ["timeStamp"];
	}
}
