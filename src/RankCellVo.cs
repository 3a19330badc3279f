using UnityEngine;

/// <summary>
/// One ranking row: either a guild, or an empty rank whose gid stays -1.
/// </summary>
public class RankCellVo {
	public User_guild data;
	public int rank = -1;
	public int gid = -1;
	public RankCellVo(User_guild _data,int _rank =-1)
	{
		
		data = _data;
		// With a guild, the rank comes from its fightrank and _rank is ignored.
		if (data!=null)
		{
			gid = data.id;
			rank = data.fightrank;
		}
		else
		{
			rank = _rank;
		}
	}
}
