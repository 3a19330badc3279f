/*
 * Holds one ranking entry parsed from a player JSON object. integral and oldIntegral stay -1 when
 * their key is missing, and point becomes "0" when lp is missing or null.
 */
using System.Collections;
using LitJson;

public class GulfTreasureRankVo
{
	public int uid;
	public string name;
	public int lv;
	public string data;
	public string point;
	public string icon;
	public int oldIntegral = -1;
	public int integral = -1;

	public void SetDataForUser(JsonData _data){
		uid = (int)_data["uid"];
		name = (string)_data["name"];
		lv = (int)_data["lv"];
		integral = ((IDictionary)_data).Contains("integral") ? (int)_data["integral"] : -1;
		oldIntegral = ((IDictionary)_data).Contains("oldIntegral") ? (int)_data["oldIntegral"] : -1;
		data = _data["fight"].ToString();
		if(((IDictionary)_data).Contains("lp") && _data["lp"] != null){
			point = _data["lp"].ToString();
		}else{
			point = "0";
		}
	}
}
