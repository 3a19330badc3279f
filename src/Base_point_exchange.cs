/// <summary>
/// Plain holder for four integer values, with no primary-key attribute.
/// </summary>
public class Base_point_exchange
{
	public Base_point_exchange ()
	{
	}

	public int id {get;set;}
	public int type {get;set;}
	public int num {get;set;}
	public int exchange {get;set;}
}
