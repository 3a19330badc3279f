/// <summary>
/// Holds one SimpleSQL row keyed by num with cost and obtain values.
/// </summary>
public class Base_plan_treasure
{
	public Base_plan_treasure ()
	{}

	[SimpleSQL.PrimaryKey]
	public int num{get;set;}
	public int cost {get;set;}
	public int obtain{get;set;}
}
