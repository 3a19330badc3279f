using SimpleSQL;


/// <summary>
/// Local database row; uid holds uid and sid together.
/// </summary>
public class User_sevenDay
{
    public User_sevenDay()
    {
    }

    /// <summary>
    /// uid+sid
    /// </summary>
    public string uid { get; set; }

    /// <summary>
    /// 回归登陆次数
    /// </summary>
    public int numLogin { get; set; }

    /// <summary>
    /// 当前天数
    /// </summary>
    public int day { get; set; }

    public string[] state { get; set; }

    public int seventimeLogin { get; set; }
}
