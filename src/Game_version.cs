/*
 * SimpleSQL record for version data: id is the primary key, and the other properties map to
 * columns.
 */
using SimpleSQL;

public class Game_version{
	

    [PrimaryKeyAttribute]
	public int id {get; set; }
	public string version { get; set; }
	public string resources { get; set; }
	public string un { get; set; }
	public string up { get; set; }
	public string showPlayer { get; set; }
	public int sound { get; set; }
	public string notice { get; set; }
	public string tanmu { get; set; }
}
