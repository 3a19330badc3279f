/*
 * Gives each User_guild_boss in dataList, with its row index, to the GuildBossHurtCell on its
 * cell.
 */
using UnityEngine;

public class GuildBossHurtRank : DataListController<User_guild_boss>
{
	protected override void OnUpdateCell (RectTransform cell, int i)
	{
		GuildBossHurtCell hurtCell = cell.GetComponent<GuildBossHurtCell> ();
		hurtCell.SetContent (dataList [i],i);
	}
}
