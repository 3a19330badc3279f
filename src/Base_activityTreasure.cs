using UnityEngine;
using SimpleSQL;
/// <summary>
///   '宝树活动'
/// </summary>
public class Base_activityTreasure
{
    /// <summary>
    /// Keyed by num, the attempt count, rather than by an id.
    /// </summary>
    public Base_activityTreasure()
    {
    }
	/// <summary>
	/// 次数
	/// </summary>
	[PrimaryKey]
	public int num { get; set; }
	/// <summary>
	/// 消耗金币
	/// </summary>
	public int cost { get; set; }
	/// <summary>
	/// 获得元宝
	/// </summary>
	public int obtain { get; set; }
}
