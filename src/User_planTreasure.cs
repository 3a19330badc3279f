/*
 * Holds a user's plan treasure record, and SetData requires all five keys as JSON ints.
 */
using SimpleSQL;
using LitJson;

public class User_planTreasure
{
    public User_planTreasure(JsonData d)
    {
        SetData(d);
    }

    public int id { set; get; }
    public int uid { set; get; }
    public int num { set; get; }
    public int ET { set; get; }
    public int pid { set; get; }

    public int ETNow { set; get; }

    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        num = (int)d["num"];
        pid = (int)d["pid"];
        ET = (int)d["ET"];
        // Stores ET minus the server time at the moment of parsing. It is not refreshed later and
        // turns negative once ET has passed.
        ETNow = ET - Singleton.Instance.curServerTime;
    }
}
