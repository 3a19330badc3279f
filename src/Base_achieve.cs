/*
 * Table row for an achievement; nameRep replaces every '#' in name with goal, e.g. "Win # times"
 * with goal 5 gives "Win 5 times".
 */
using UnityEngine;
using SimpleSQL;
public class Base_achieve
{
    public Base_achieve()
    {
    }
	
	[PrimaryKey]
	public int id { get; set; }
	
	public int lv { get; set; }
	
	public int type { get; set; }
	
	public string name { get; set; }
	
	public string prizes { get; set; }
	
	public int goal { get; set; }
	
	public string url_pic { get; set; }
	
	public string nameRep { get{ return name.Replace("#",goal.ToString());}}
}
