using System;

/// <summary>
/// Row of the NPC table, keyed by id.
/// </summary>
[Serializable]
public class Base_npc
{
	public Base_npc()
	{
	}

    [SimpleSQL.PrimaryKey]
    public int id { set; get; }

    /// <summary>
    /// npc名字
    /// </summary>
    public string name { set; get; }

    /// <summary>
    /// npc 所在 地图 id
    /// </summary>
    public int scene { set; get; }

    /// <summary>
    /// npc ID
    /// </summary>
    public int nid { set; get; }

    /// <summary>
    /// 跳转文件
    /// </summary>
    public string talkBtnName { set; get; }

	///完成任务后对话
	public string talkInfo {get;set;}

    /// <summary>
    /// viewName
    /// </summary>
    public string viewName { set; get; }
}
