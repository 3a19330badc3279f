//------------------------------------------------------------------------------
//  此代码是通过SuperMap自动生成，请不要更改。
//------------------------------------------------------------------------------

using SimpleSQL;


public class Base_rule
{
	/// <summary>
	/// Marked as the SimpleSQL primary key, so rule rows are identified by id.
	/// </summary>
	[PrimaryKey]
    public int id { set; get; }

	public string title { set; get; }

	public string info { set; get; }

}
