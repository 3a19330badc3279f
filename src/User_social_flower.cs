/*
 * Holds one flower record read from JSON. SetData requires all five keys and casts each value
 * directly to int, and socialFriendInfo is never set here.
 */
using LitJson;
using SimpleJSON;
using System.Security.Cryptography;
using SimpleSQL;
using FluorineFx;
using FluorineFx.AMF3;
using FluorineFx.IO;

public class User_social_flower
{
    public User_social_flower()
    {
    }

    public User_social_flower(JsonData data)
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
        this.id = (int)data["id"];
        this.uid = (int)data["uid"];
        this.fid = (int)data["fid"];
        this.flowerid = (int)data["flowerid"];
        this.time = (int)data["time"];
    }
}
