/*
 * Row for an artifact whose award and content strings are split on first access and cached by
 * ListAward and listContent, using a ToArray string extension.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;
/// <summary>
///   '神物表'
/// </summary>
public class Base_artifact
{	
    public Base_artifact()
    {
    }
	/// <summary>
	/// 编号
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 神物名称
	/// </summary>
	public string name { get; set; }
	/// <summary>
	/// 规格
	/// </summary>
	public string spec { get; set; }
	public string award { get; set; }
	/// <summary>
	/// 模型参数
	/// </summary>
	public string open { get; set; }
	/// <summary>
	/// 开启等级
	/// </summary>
	public string param { get; set; }

    public string line { get; set; }
    /// <summary>
    /// 神物类型（1神兵2神兽）
    /// </summary>
    public int status { get; set; }
    /// <summary>
    /// 神兵升阶展示属性	
    /// </summary>
    public string content { get; set; }
    /// <summary>
    /// 神兵基础描述
    /// </summary>
    public string info { get; set; }
	
	
	private List<int> _listAward ;
    private string[] _listContent;
    public List<int> ListAward
	{
		get
		{
			if(_listAward==null)
			{
				// award is read as two '|'-separated groups of two comma-separated integers,
				// flattened in order, e.g. "1,2|3,4" gives [1,2,3,4]. Fewer parts throw on
				// indexing or parsing.
				string[] allStr = award.ToArray('|');
				string[] studyStr = allStr[0].ToArray(',');
				string[] fowerStr = allStr[1].ToArray(',');
				_listAward = new List<int>();
				_listAward.Add(int.Parse(studyStr[0]));
				_listAward.Add(int.Parse(studyStr[1]));
				_listAward.Add(int.Parse(fowerStr[0]));
				_listAward.Add(int.Parse(fowerStr[1]));
			}
			return _listAward ;
		}
	}

    public string[] listContent
    {
        get
        {
            if(_listContent==null)
            {
                // Cached after the first read, so later changes to content are not reflected.
                _listContent = content.ToArray('|',true,false) ;
            }
            return _listContent ;
        }
    }
}
