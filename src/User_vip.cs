/*
 * Holds one VIP record from JSON. SetData requires all four keys, splits isGet on commas into a
 * string array and reads dailyGet as a boolean.
 */
using LitJson;
using System.Security.Cryptography;
using UnityEngine;
using SimpleSQL;

public class User_vip
{
    public User_vip(JsonData json)
    {
        SetData(json);
    }
    [PrimaryKey]
    public long id { get; set; }
    public int uid { get; set; }
    public string[] isGet { get; set; }
    public bool dailyGet { get; set; }

    public void SetData(JsonData json)
    {
        id = (int)json["id"];
        uid = int.Parse(json["uid"].ToString());
        isGet = json["isGet"].ToString().ToArray(',', true);
        dailyGet = (bool)json["dailyGet"];
    }
}
