/*
 * One snatch log entry, read from JSON with no key checks.
 */
using LitJson;

using UnityEngine;


public class User_activitySnatchLog 
{

    public User_activitySnatchLog(JsonData d)
    {
        SetData(d);
    }

    public int id { get; set; }

    public int uid { get; set; }//玩家uid

    public string name { get; set; }//玩家名字

    public int period { get; set; }

    public int snid { get; set; }

    public int num { get; set; }

    public string content { get; set; }

    public bool isOpen { get; set; }
    public bool isGet { get; set; }


    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        name = (string)d["name"];
        period = (int)d["period"];
        snid = (int)d["snid"];
        // isOpen and isGet are cast from JSON booleans, so the server must send true or false here
        // rather than 0 or 1.
        isOpen = (bool)d["isOpen"];
        content = (string)d["content"];
        isGet = (bool)d["isGet"];
        num = (int)d["num"];
    }
}
