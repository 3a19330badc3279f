/// <summary>
/// Holds one SimpleSQL row keyed by id with a name, relicsId, property, copy, info and picture
/// name, and no logic of its own.
/// </summary>
public class Base_relics
{
	public Base_relics()
	{
	}

    [SimpleSQL.PrimaryKey]
    public int id { set; get; }


	public string name{get;set;}

    /// <summary>
    /// 389神器兑换
    /// </summary>
    public int relicsId { set; get; }

    public string property { set; get; }

    public int copy { set; get; }

    public string info { set; get; }

    /// <summary>
    /// 图标名字
    /// </summary>
    public string urlPic { set; get; }
}
