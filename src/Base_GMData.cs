using UnityEngine;
using SimpleSQL;

[System.Serializable]
public class Base_GMData
{
    /// <summary>
    /// GM command row. id is the primary key. type selects the parameter kind listed below.
    /// </summary>
    public Base_GMData()
    {
    }
	/// <summary>
	/// GMID
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// gm命令中文名字
	/// </summary>
	public string content { get; set; }
	/// <summary>
	/// 参数类型\n1.商店类\n2.伙伴等级\n3.伙伴类型\n 4./任务类
	/// </summary>
	public int type { get; set; }

	/// <summary>
	/// 参数名
	/// </summary>
	public string param { get; set; }
	/// <summary>
	/// 参数值
	/// </summary>
	public string value { get; set; }
}
