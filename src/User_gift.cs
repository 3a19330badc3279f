/*
 * Holds one gift row keyed by id for SimpleSQL. SetData needs id, uid, iid and num all present as
 * JSON integers.
 */
using LitJson;
using SimpleSQL;

public class User_gift
{
	public User_gift (JsonData data)
	{
		SetData (data);
	}

	[PrimaryKey]
	public int id {
		get;
		set;
	}

	public int uid {
		get;
		set;
	}

	public int iid {
		get;
		set;
	}

	public int num {
		get;
		set;
	}

	public void SetData (JsonData data)
	{
		id = (int)data ["id"];
		uid = (int)data ["uid"];
		iid = (int)data ["iid"];
		num = (int)data ["num"];
	}
}
