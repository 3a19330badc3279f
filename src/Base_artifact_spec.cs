using UnityEngine;
using SimpleSQL;
/// <summary>
///   '神物规格表'
/// </summary>
public class Base_artifact_spec
{
    /// <summary>
    /// Artifact spec row. type is 1 for one kind and 2 for the other, as the table notes.
    /// </summary>
    public Base_artifact_spec()
    {
    }
	/// <summary>
	/// 规格名称
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 神物类型（1神兵2神兽）
	/// </summary>
	public int type { get; set; }
	/// <summary>
	/// 模型参数
	/// </summary>
	public string open { get; set; }
	/// <summary>
	/// 开启等级
	/// </summary>
	public string param { get; set; }
	/// <summary>
	/// 规格属性
	/// </summary>
	public string spec_role { get; set; }
	/// <summary>
	/// 规格属性
	/// </summary>
	public string spec_pet { get; set; }
    /// <summary>
    /// Not described by the table comments.
    /// </summary>
    public int tipType { get; set; }
}
