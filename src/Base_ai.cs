using UnityEngine;
using SimpleSQL;
/// <summary>
///   '对话情报'
/// </summary>
public class Base_ai
{
    /// <summary>
    /// Dialogue reply row looked up by key.
    /// </summary>
    public Base_ai()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 关键字
	/// </summary>
	public string key { get; set; }
	/// <summary>
	/// 回复内容
	/// </summary>
	public string content { get; set; }
}
