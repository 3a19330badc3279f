/*
 * Treasure activity record from JSON with every key required.
 */
using LitJson;

public class User_activityTreasure 
{
    public User_activityTreasure(JsonData d)
    {
        SetData(d);
    }

    public int id { get; set; }//唯一的ID

    public int uid { get; set; }//玩家 ID

    public int num { get; set; }

    public int ET { get; set; }
    public int ETNow { get; set; }
        

    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        num = (int)d["num"];
        ET = (int)d["ET"];
        // ETNow is the seconds left: the end time ET minus Singleton.Instance.curServerTime at
        // parse time, for example 5000 - 4800 = 200. It is not refreshed afterwards and goes
        // negative once ET has passed.
        ETNow = ET - Singleton.Instance.curServerTime;
    }
}
