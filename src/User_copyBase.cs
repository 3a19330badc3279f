using System.Collections;
using LitJson;

/// <summary>
/// What the player's stage records share: the record's id, the player, copyID naming the stage's row
/// in the stage table T, and num; each record reads its own further keys after these.
/// </summary>
public class User_copyBase<T> where T : class, new()
{
	public int id { get; set; }
	public int uid { get; set; }
	public int copyID { get; set; }
	public int num { get; set; }

	private readonly string table;
	private T _baseData;

	protected User_copyBase(string table)
	{
		this.table = table;
	}

	public virtual void setData(JsonData json)
	{
		IDictionary ti = json;
		if (ti.Contains("id"))
		{
			id = int.Parse(json["id"].ToString());
		}
		if (ti.Contains("uid"))
		{
			uid = int.Parse(json["uid"].ToString());
		}
		if (ti.Contains("copyID"))
		{
			copyID = int.Parse(json["copyID"].ToString());
			_baseData = null;
		}
		if (ti.Contains("num"))
		{
			num = int.Parse(json["num"].ToString());
		}
	}

	public T baseData
	{
		get
		{
			if (_baseData == null)
			{
				_baseData = Singleton.Instance.DBH.SelectFirstDB<T>(table, "id=" + copyID, string.Empty);
			}
			return _baseData;
		}
	}

	/// <summary>
	/// Drops the cached row so the next read queries it again.
	/// </summary>
	public void clearBaseData()
	{
		_baseData = null;
	}
}
