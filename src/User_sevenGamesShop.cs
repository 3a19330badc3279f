/*
 * Holds a seven-games shop record, and SetData requires id, sid, days and cur, each as a JSON int,
 * or the cast throws.
 */
using SimpleSQL;
using LitJson;


public class User_sevenGamesShop
{
    public User_sevenGamesShop(JsonData data)
    {
        SetData(data);
    }
    public int id{ get; set;}
    public int days { get; set; }
    public int sid { get; set; }
    public int cur { get; set; }

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        sid = (int)data["sid"];
        days = (int)data["days"];
        cur = (int)data["cur"];
    }
}
