/*
 * Holds one snatch log entry for a plan, read from a LitJson object by SetData. Every key is
 * required and each cast is type-strict: zoneid, id, pid, uid, period, snid and num must be JSON
 * ints, name and content must be strings, and isOpen and isGet must be booleans, or the cast
 * throws.
 */
using SimpleSQL;
using LitJson;

public class User_planSnatchLog
{
    public User_planSnatchLog(JsonData d)
    {
        SetData(d);
    }

    public int zoneid { get; set; }
    public int id { get; set; }
    public int pid { get; set; }
    public int uid { get; set; }
    public string name { get; set; }
    public int period { get; set; }
    public int snid { get; set; }
    public int num { get; set; }
    public string content { get; set; }
    public bool isOpen { get; set; }
    public bool isGet { get; set; }
    public void SetData(JsonData d)
    {
        zoneid = (int)d["zoneid"];
        id = (int)d["id"];
        pid = (int)d["pid"];
        uid = (int)d["uid"];
        name = (string)d["name"];
        period = (int)d["period"];
        snid = (int)d["snid"];
        isOpen = (bool)d["isOpen"];
        content = (string)d["content"];
        isGet = (bool)d["isGet"];
        num = (int)d["num"];
    }
}
