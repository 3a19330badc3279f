using UnityEngine;

/// <summary>
/// One treasure chest in the gulf town, from the walk server's '|' separated fields:
/// id | cid (chest kind) | status (0 closed, 1 being fought for, 2 opened) | fightid | place,
/// the place a point on the town's ground as GulfTreasureChestContorller.RandomChestPosition
/// writes one: "x,y,z".
/// </summary>
public class User_chest_common
{
	public int id;
	public int cid;
	public int status;
	public int fightid;
	public Vector3 zone;

	public User_chest_common(string[] data)
	{
		SetData(data);
	}

	public void SetData(string[] data)
	{
		id = int.Parse(data[0]);
		if (data.Length > 1)
			cid = int.Parse(data[1]);
		if (data.Length > 2)
			status = int.Parse(data[2]);
		if (data.Length > 3)
			fightid = int.Parse(data[3]);
		if (data.Length > 4)
		{
			string[] xyz = data[4].Split(',');
			zone = new Vector3(Float(xyz[0]), Float(xyz[1]), Float(xyz[2]));
		}
	}

	static float Float(string s)
	{
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}
}
