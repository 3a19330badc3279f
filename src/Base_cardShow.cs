using UnityEngine;
using SimpleSQL;
/// <summary>
///   '玩家自定义卡牌展示'
/// </summary>
[System.Serializable]
public class Base_cardShow
{
    /// <summary>
    /// Card display row. id is the primary key.
    /// </summary>
    public Base_cardShow()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// pid
	/// </summary>
	public int pid { get; set; }
}
