using UnityEngine;
/// <summary>
///   '宝箱怪物'
/// </summary>
public class Base_box_pokedex
{
    /// <summary>
    /// Box monster row. Counts and ratio are kept as text.
    /// </summary>
    public Base_box_pokedex()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	public int id { get; set; }
	/// <summary>
	/// 捕获宝箱怪奖励
	/// </summary>
	public string award { get; set; }
	/// <summary>
	/// 名字
	/// </summary>
	public string name { get; set; }
	/// <summary>
	/// 概率
	/// </summary>
	public string ratio { get; set; }
	/// <summary>
	/// 宝箱出现次数
	/// </summary>
	public string pitNum { get; set; }
	/// <summary>
	/// 持续出现次数
	/// </summary>
	public string lastNum { get; set; }
	/// <summary>
	/// 抢先购买次数
	/// </summary>
	public string rebate { get; set; }
}
