using UnityEngine;
using SimpleSQL;
/// <summary>
///   '大乱斗点赞宝箱'
/// </summary>
public class Base_area_starBox
{
    /// <summary>
    /// Like box row. chapter and copyType each take the value 1 or 2.
    /// </summary>
    public Base_area_starBox()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 章节类型（1普通2冒险）
	/// </summary>
	public int chapter { get; set; }
	/// <summary>
	/// 类型（1挑战2扫荡）
	/// </summary>
	public int copyType { get; set; }
	/// <summary>
	/// 点赞数
	/// </summary>
	public int star { get; set; }
	/// <summary>
	/// 奖励列表
	/// </summary>
	public string prizes { get; set; }
}
