using UnityEngine;
using SimpleSQL;
/// <summary>
///   '系统回购'
/// </summary>
public class Base_buyback
{
    public Base_buyback()
    {
    }
	/// <summary>
	/// id
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 回购类型（1金币2普通物品，3碎片，4橙色装备）
	/// </summary>
	public int type { get; set; }
	/// <summary>
	/// 物品
	/// </summary>
	public string content { get; set; }
	/// <summary>
	/// 上次回购时给予的奖励
	/// </summary>
	public string award { get; set; }
	/// <summary>
	/// 消耗
	/// </summary>
	public string cost { get; set; }
	/// <summary>
	/// 仅用来显示回购消耗的钻石数
	/// </summary>
	public int money
    {
		// cost is "type:amount", so "a:30" gives money 30 and moneyType "a".
		get
        {
			string[] arr =cost.ToArray(':');
			return int.Parse(arr[1]) ;
		}
	}
    /// <summary>
    /// 仅用来显示回购消耗的货币类型
    /// </summary>
    public string moneyType
    {
        get
        {
            string[] arr = cost.ToArray(':');
            return arr[0];
        }
    }
}
