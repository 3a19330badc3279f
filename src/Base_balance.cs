using UnityEngine;
using SimpleSQL;
/// <summary>
///   '天下平衡'
/// </summary>
public class Base_balance
{
    /// <summary>
    /// Balance row. T is kept as text.
    /// </summary>
    public Base_balance()
    {
    }
	/// <summary>
	/// 天下平衡ID
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// key
	/// </summary>
	public string key { get; set; }
	/// <summary>
	/// 战力值
	/// </summary>
	public string T { get; set; }
}
