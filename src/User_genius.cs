/*
 * Holds one user genius row: ids, a level and an integer in-use flag.
 */
using SimpleSQL;

public class User_genius
{
	public User_genius()
	{
		
	}

	public int id{ get; set; }

	public string uid{ get; set; }

	public int gid{ get; set; }

	public int lv{ get; set; }

	public int isUse{ get; set; }
}
