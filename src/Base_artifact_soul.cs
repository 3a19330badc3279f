using UnityEngine;
using SimpleSQL;
/// <summary>
///   '神物魂数属性表'
/// </summary>
public class Base_artifact_soul
{
    /// <summary>
    /// Soul level row for an artifact. aid is the artifact id and lv the level.
    /// </summary>
    public Base_artifact_soul()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	[PrimaryKey]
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
	/// 魂数
	/// </summary>
	public int soul { get; set; }
	/// <summary>
	/// 人物属性-投资功能属性的加地方
	/// </summary>
	public string property_role { get; set; }
	/// <summary>
	/// 神兽属性-投资功能属性的加地方
	/// </summary>
	public string property_pet { get; set; }
	/// <summary>
	/// 战力
	/// </summary>
	public float sp { get; set; }
    /// <summary>
    /// 投资消耗
    /// </summary>
    public int cost { get; set; }
}
