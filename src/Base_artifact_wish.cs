using UnityEngine;
/// <summary>
///   '神物表'
/// </summary>
public class Base_artifact_wish
{	
    /// <summary>
    /// Wish row per artifact. free is 1 when the wish is free.
    /// </summary>
    public Base_artifact_wish()
    {
    }
	/// <summary>
	/// 神物表id
	/// </summary>
	public int id { get; set; }
	/// <summary>
	/// 神物ID
	/// </summary>
	public int aid { get; set; }
	/// <summary>
	/// 高级祈愿次数
	/// </summary>
	public int time { get; set; }
	/// <summary>
	/// 必获得的装备
	/// </summary>
	public string mustOP { get; set; }
	/// <summary>
	/// 祈愿必获得的几率
	/// </summary>
	public string rateOP { get; set; }
	/// <summary>
	/// 消耗
	/// </summary>
	public string cost { get; set; }
	/// <summary>
	/// VIP开启
	/// </summary>
	public int open { get; set; }
	/// <summary>
	/// 是否限免(1是免费)
	/// </summary>
	public int free { get; set; }
    /// <summary>
    /// 排序
    /// </summary>
    public int sort { get; set; }
}
