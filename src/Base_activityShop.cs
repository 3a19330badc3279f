using UnityEngine;
using LitJson;
using SimpleSQL;
/// <summary>
///   '限购商店'
/// </summary>
public class Base_activityShop
{
    /// <summary>
    /// Filled straight from server JSON.
    /// </summary>
    public Base_activityShop(JsonData d)
    {
        SetData(d);
    }
	/// <summary>
	/// 编号
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 文字描述
	/// </summary>
	public string content { get; set; }
	/// <summary>
	/// 次数类型
	/// </summary>
	public int type { get; set; }
	/// <summary>
	/// 几次可以买
	/// </summary>
	public int step { get; set; }
	/// <summary>
	/// 已经购买的次数
	/// </summary>
	public int cur { get; set; }
	/// <summary>
	/// 最大兑换的次数
	/// </summary>
	public int max { get; set; }
    /// <summary>
    /// 购买几次获得的奖品
    /// </summary>
    public string awards { get; set; }
	/// <summary>
	/// 原价
	/// </summary>
	public int originalPrice { get; set; }
	/// <summary>
	/// 现价
	/// </summary>
	public int curPrice { get; set; }
	/// <summary>
	/// vip等级
	/// </summary>
	public int vip { get; set; }

    /// <summary>
    /// Every key must be present and of the matching JSON type, or the read or the cast throws.
    /// </summary>
    public void SetData(JsonData d)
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
