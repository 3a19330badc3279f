using UnityEngine;
using SimpleSQL;
/// <summary>
///   '累计充值'
/// </summary>
public class Base_activitySum
{
    /// <summary>
    /// Cumulative top-up tier. aid links the tier to its activity row.
    /// </summary>
    public Base_activitySum()
    {
    }
	/// <summary>
	/// 编号
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 活动id
	/// </summary>
	public int aid { get; set; }
	/// <summary>
	/// 数量
	/// </summary>
	public int sum { get; set; }

    /// <summary>
    /// 奖励
    /// </summary>
    public string awards { get; set; }


}
