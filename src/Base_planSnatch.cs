/// <summary>
/// Parses a '#'-separated string whose parts are, in order, id, award, price, max and vip. For
/// example, "7#A#100#5#2" gives id 7, award "A", price 100, max 5 and vip 2.
/// </summary>
public class Base_planSnatch
{
	public Base_planSnatch(string data)
	{
		SetData(data);
	}
	public int id {get;set;}
	public string award {get;set;}
	public int price {get;set;}
	public int max {get;set;}
	public int vip {get;set;}
	public void SetData(string data)
	{
		string[] str = data.ToArray('#');
		id = int.Parse(str[0]);
		award = str[1];
		price = int.Parse(str[2]);
		max = int.Parse(str[3]);
		vip = int.Parse(str[4]);
	}
}
