using UnityEngine;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;
/// <summary>
///   '物品合成'
/// </summary>
public class Base_composite
{
    /// <summary>
    /// Composite recipe row. type selects the recipe kind listed below.
    /// </summary>
    public Base_composite()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 类型 1道具合成（材料数量要求） 2装备合成 3灵魂碎片合成 4道具合成7
	/// </summary>
	public int type { get; set; }
	/// <summary>
	/// 要求品质
	/// </summary>
	public int need_q { get; set; }
	/// <summary>
	/// 生成品质
	/// </summary>
	
	private string _generate_q;
	/// <summary>
	/// Setting generate_q rebuilds the list and drops empty entries, so "3,,4" gives ["3","4"].
	/// </summary>
	public string generate_q { get{return _generate_q;} set{ _generate_q = value  ; _generate_q_List = new List<string>( _generate_q.Split(new char[]{','},System.StringSplitOptions.RemoveEmptyEntries)) ;}}

	/// <summary>
	/// Empty until generate_q is set.
	/// </summary>
	private List<string> _generate_q_List = new List<string>() ;
	public List<string> generate_q_List{get{return _generate_q_List ;}}
	/// <summary>
	/// 消耗金币
	/// </summary>
	public int need_gold { get; set; }
	/// <summary>
	/// 需要道具
	/// </summary>
	public string need_item { get; set; }
	/// <summary>
	/// 材料数量
	/// </summary>
	public int materialNum { get; set; }
	/// <summary>
	/// 成功机率
	/// </summary>
	public int rate { get; set; }
	/// <summary>
	/// 随机奖励
	/// </summary>
	public string randprize { get; set; }

    /// <summary>
    /// Every key must be present with the matching JSON type. generate_q is assigned through its
    /// setter so the list stays in step.
    /// </summary>
    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        type = (int)d["type"];
        need_q = (int)d["need_q"];
        generate_q = (string)d["generate_q"];
        need_gold = (int)d["need_gold"];
        need_item = (string)d["need_item"];
        materialNum = (int)d["materialNum"];
        rate = (int)d["rate"];
        randprize = (string)d["randprize"];
    }
}
