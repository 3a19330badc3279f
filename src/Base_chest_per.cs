using UnityEngine;
using SimpleSQL;
/// <summary>
///   '宝箱必定出现时间'
/// </summary>
public class Base_chest_per
{
    /// <summary>
    /// Guaranteed chest row. time is a float.
    /// </summary>
    public Base_chest_per()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 几次必出
	/// </summary>
	public float time { get; set; }
}
