/*
 * Holds one flower log record from JSON. SetData requires id, uid, fid, flowerid and time as
 * integers and leaves socialFriendInfo for callers.
 */
using LitJson;
using SimpleJSON;
using System.Security.Cryptography;
using SimpleSQL;
using FluorineFx;
using FluorineFx.AMF3;
using FluorineFx.IO;

public class User_social_flower_log
{
    public User_social_flower_log()
    {
    }

    public User_social_flower_log(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int uid { get; set; }
    public int fid { get; set; }
    public int flowerid { get; set; }
    public int time { get; set; }
    public SocialBLL.SocialFriendInfo socialFriendInfo { get; set; }

    public void SetData(JsonData data)
    {
        this.id =(int)data["id"];
        this.uid = (int)data["uid"];
        this.fid = (int)data["fid"];
        this.flowerid = (int)data["flowerid"];
        this.time = (int)data["time"];
    }
}
