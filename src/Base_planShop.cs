/// <summary>
/// Filled from a LitJson object. SetData reads all ten keys with no presence check, using explicit
/// int and string casts, so each JSON value must exist and have the matching type.
/// </summary>
public class Base_planShop
{
	public Base_planShop (LitJson.JsonData d)
	{
		SetData (d);
	}

	[SimpleSQL.PrimaryKey]
	public int id {get;set;}						//id
	public string content {get;set;}				//描述
	public int type {get;set;}						//类型
	public int step {get;set;}						//阶梯
	public int cur {get;set;}						//当前进度
	public int max {get;set;}						//进度上限
	public string awards {get;set;}					//奖励
	public int originalPrice {get;set;}				//原价
	public int curPrice {get;set;}					//现价
	public int vip {get;set;}						//需要vip
	public void SetData(LitJson.JsonData d)
	{
		id = (int)d["id"];
		content = (string)d["content"];
		type = (int)d["type"];
		step = (int)d["step"];
		cur = (int)d["cur"];
		max = (int)d["max"];
		awards = (string)d["awards"];
		originalPrice = (int)d["originalPrice"];
		curPrice = (int)d["curPrice"];
		vip = (int)d["vip"];
	}
}
