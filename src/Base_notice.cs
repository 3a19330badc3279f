/*
 * Holds one notice record built from a JSON object and stored through SimpleSQL, with id as the
 * table key.
 */
using SimpleSQL;

public class Base_notice
{
	/// <summary>
	/// Every value is read through ToString, so int.Parse throws when a numeric field holds
	/// non-numeric text.
	/// </summary>
	public Base_notice(LitJson.JsonData json){
		this.id = int.Parse(json["id"].ToString());
		this.starttime = int.Parse(json["starttime"].ToString());
		this.endtime = int.Parse(json["endtime"].ToString());
		this.gmtitle = json["gmtitle"].ToString();
		this.title = json["title"].ToString();
		this.content = json["content"].ToString();
		this.time = int.Parse(json["time"].ToString());
	}

	[PrimaryKey]
	public int id { get; set; }
	public int starttime { get; set; }
	public int endtime { get; set; }
	public string gmtitle{get; set; }
	public string title{ get; set; }
	public string content{ get; set; }
	public int time{ get; set; }
}
