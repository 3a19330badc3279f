using UnityEngine;
/// <summary>
///   '神物表'
/// </summary>
public class Base_artifact_upgrade
{	
    /// <summary>
    /// Upgrade step per artifact and level. This class has no primary key attribute.
    /// </summary>
    public Base_artifact_upgrade()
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
	/// 等级
	/// </summary>
	public int lv { get; set; }
	/// <summary>
	/// 神物升级界面展示属性
	/// </summary>
	public string icon { get; set; }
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
}
