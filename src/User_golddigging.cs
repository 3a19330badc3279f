// User_golddigging数据模型
public class User_golddigging
{
	// 构造方法
	public User_golddigging ()
	{
	}

	// uid:用户ID      pid:距离      dignum:挖金次数    click:已经挖多少次数   //goldcount:掉落双倍金币    golddiggingtime:掉落双倍金币时间 
	public string uid{ get; set;} 

	/// <summary>
	/// Plain record filled elsewhere; it has no parsing of its own.
	/// </summary>
	public int pid{ get; set; }

	public int dignum{ get; set; }

	public int click{ get; set; }

	public int goldcount{ get; set; }

	public int golddiggingtime{ get; set; }

}
