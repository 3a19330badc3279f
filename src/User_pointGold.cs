/*
 * Plain data holder for a user's point-gold values with no parsing, so callers set each property
 * directly.
 */
using SimpleSQL;
using LitJson;


public class User_pointGold{
    public User_pointGold(){
    }

    public string uid { get; set; }

    public int goldlv { get; set; }

    public int count { get; set; }             

    public int getgoldtimeLogin { get; set; }

    public int movespar{ get; set; }

    public int totalcount{ get; set; }
}
