//------------------------------------------------------------------------------
//  此代码是通过SuperMap自动生成，请不要更改。
//------------------------------------------------------------------------------



public class Base_science_person
{
	/// <summary>
	/// Unlike the other tables here, id has no [PrimaryKey] attribute, and the class is not marked
	/// [Serializable].
	/// </summary>
	public int id { set; get; }

	public string name { set; get; }

	public int type { set; get; }

	public int sort { set; get; }

	public string target { set; get; }

	public string info { set; get; }

	public string urlPic { set; get; }

}
