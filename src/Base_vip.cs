using System;

/// <summary>
/// SimpleSQL row keyed on id with one column per setting. Every column is an integer except
/// raidsMonster, a raw string, and chestTime, a float.
/// </summary>
[Serializable]
public class Base_vip
{
	public Base_vip()
	{}
	
	[SimpleSQL.PrimaryKey]
	public int id{get;set;}
	public int lv{get;set;}
	public int raidsMaxNum{get;set;}
	public int headoff{get;set;}
	public int soulMax{get;set;}
	public int soulSP{get;set;}
	public int buyHeadOff{get;set;}
	public int resetEliteT{get;set;}
	public int shopTimes{get;set;}
	public int conNum{get;set;}
	public int highLv{get;set;}
	public int buyPhyT{get;set;}
	public int thumbs{get;set;}
	/// <summary>
	/// This is the only string column, so any structure inside it is parsed by the code that reads
	/// it.
	/// </summary>
	public string raidsMonster{get;set;}
	public int touch{get;set;}
	public int needspar{get;set;}
	public int openlimit{get;set;}
	public int guildTimes{get;set;}
	public int crapsNum{get;set;}
	public int manitoNum{get;set;}
	public int signNum{get;set;}
	public int pigClean{get;set;}
	public int goldenTotal{get;set;}
	public int goldBoxOpen{get;set;}
	public float chestTime{get;set;}
	public int skillMaxTime{get;set;}
	public int friendLimit{get;set;}
	public int skillTimes{get;set;}
}
