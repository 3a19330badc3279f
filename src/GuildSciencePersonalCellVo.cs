/// <summary>
/// Holds one personal science entry's table sort key and the player's level in it.
/// </summary>
public class GuildSciencePersonalCellVo {
	
	public int lv;
	public int sort;
}
