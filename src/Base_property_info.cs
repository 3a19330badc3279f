/// <summary>
/// Holds one SimpleSQL row keyed by id with a key, short and long names, and an isPercent flag.
/// </summary>
public class Base_property_info
{
	public Base_property_info ()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public string key{get;set;}
	public string shortName{get;set;}
	public string longName{get;set;}
	public int isPercent{get;set;}
}
