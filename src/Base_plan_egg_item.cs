/// <summary>
/// Plain holder for an item's name, type, quality, text, price, source and picture name.
/// </summary>
public class Base_plan_egg_item
{
	public Base_plan_egg_item ()
	{
	}

	public int id {get;set;}
	public string	name	{get;set;}
	public int	type	{get;set;}
	public int	quality	{get;set;}
	public string info {get;set;}
	public string	price	{get;set;}
	public string	source	{get;set;}
	public string urlPic{get;set;}
}
