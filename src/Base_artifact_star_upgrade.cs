using UnityEngine;
/// <summary>
///   '神物表'
/// </summary>
public class Base_artifact_star_upgrade
{	
    /// <summary>
    /// Star upgrade step. This class has no primary key attribute. aid and lv pick the step.
    /// </summary>
    public Base_artifact_star_upgrade()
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
	/// 排序
	/// </summary>
	public int sort { get; set; }
	/// <summary>
	/// 等级
	/// </summary>
	public int lv { get; set; }
	/// <summary>
	/// 升级消耗装备
	/// </summary>
	public string cost { get; set; }
	/// <summary>
	/// 神兽属性
	/// </summary>
	public string property_role { get; set; }
	/// <summary>
	/// 神兵属性
	/// </summary>
	public string property_hero { get; set; }	
    /// <summary>
    /// 神员图标
    /// </summary>
    public int icon { get; set; }
    /// <summary>
    /// per and luck are read as plain ints.
    /// </summary>
    public int per { get; set; }
    public int luck { get; set; }
}
