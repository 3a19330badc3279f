/*
 * Holds one treasure log line for a plan. SetData needs every key, with id, pid, uid and time as
 * JSON ints and name and content as JSON strings, or the cast throws.
 */
using SimpleSQL;
using LitJson;

public class User_planTreasureLog
{
    public User_planTreasureLog(JsonData d)
    {
        SetData(d);
    }

    public int id { set; get; }
    public int pid { set; get; }
    public int uid { set; get; }
    public string name { set; get; }
    public int time { set; get; }
    public string content { set; get; }

    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        pid = (int)d["pid"];
        uid = (int)d["uid"];
        name = (string)d["name"];
        time = (int)d["time"];
        content = (string)d["content"];
    }
}
