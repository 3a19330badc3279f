using UnityEngine;
using SimpleSQL;
/// <summary>
///   '活动抢购'
/// </summary>
public class Base_activitySnatch
{
    /// <summary>
    /// Limited purchase row. id is the primary key. max caps the number of purchases.
    /// </summary>
    public Base_activitySnatch()
    {
    }
	/// <summary>
	/// 编号
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 奖励
	/// </summary>
	public string award { get; set; }
	/// <summary>
	/// 价格
	/// </summary>
	public int price { get; set; }
	/// <summary>
	/// 最大次数
	/// </summary>
	public int max { get; set; }
	/// <summary>
	/// VIP等级
	/// </summary>
	public int vip { get; set; }
}
