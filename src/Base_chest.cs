using UnityEngine;
using SimpleSQL;
/// <summary>
///   '宝箱表'
/// </summary>
public class Base_chest
{
    /// <summary>
    /// Chest row. The chances are stored times 100, so 2500 means 25 percent.
    /// </summary>
    public Base_chest()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 关卡名称
	/// </summary>
	public string name { get; set; }
	/// <summary>
	/// 出现概率（*100）
	/// </summary>
	public int appear { get; set; }
	/// <summary>
	/// 小宝箱概率（*100）
	/// </summary>
	public int small { get; set; }
	/// <summary>
	/// 大宝箱概率（*100）
	/// </summary>
	public int middle { get; set; }
	/// <summary>
	/// 怪物概率（*100）
	/// </summary>
	public int monster { get; set; }
	/// <summary>
	/// 积分概率（*100）
	/// </summary>
	public int integral { get; set; }
	/// <summary>
	/// 小宝箱奖励
	/// </summary>
	public string saward { get; set; }
	/// <summary>
	/// 大宝箱奖励
	/// </summary>
	public string maward { get; set; }
	/// <summary>
	/// 怪物奖励
	/// </summary>
	public string monsterAward { get; set; }
	/// <summary>
	/// 战斗id
	/// </summary>
	public string fight { get; set; }
}
