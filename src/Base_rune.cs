//------------------------------------------------------------------------------
//  此代码是通过SuperMap自动生成，请不要更改。
//------------------------------------------------------------------------------

using System;
using SimpleSQL;


/// <summary>
/// Serializable and derived from styleCell. Unlike Base_ride, its property string has no parsed
/// JSON accessor.
/// </summary>
[Serializable]
public class Base_rune : styleCell
{
	/// <summary>
	/// Marked as the SimpleSQL primary key.
	/// </summary>
	[PrimaryKey]
    public int id { set; get; }

	public string name { set; get; }

	public int quality { set; get; }

	public int lv { set; get; }

	public int type { set; get; }

	/// <summary>
	/// Kept as a raw string, and any parsing is left to callers.
	/// </summary>
	public string property { set; get; }

	public string info { set; get; }

	public string urlPic { set; get; }

	public int isBox { set; get; }

	public string compose { set; get; }

	public float reviveCost { set; get; }

}
