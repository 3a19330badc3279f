using UnityEngine;
/// <summary>
///   '神物表'
/// </summary>
public class Base_artifact_wish_upgrade
{	
    /// <summary>
    /// Wish level row with no primary key attribute.
    /// </summary>
    public Base_artifact_wish_upgrade()
    {
    }
	/// <summary>
	/// 等级
	/// </summary>
	public int lv { get; set; }
	/// <summary>
    /// 必出次数
	/// </summary>
	public int time { get; set; }
	/// <summary>
	/// A float, unlike the int level and time.
	/// </summary>
	public float up { get; set; }
}
