/*
 * Holds one star box entry read from JSON. SetData requires every key and parses the numeric ones
 * from their string form.
 */
using LitJson;
using System.Security.Cryptography;
using UnityEngine;
using SimpleSQL;

public class User_star_box
{
    public User_star_box(JsonData json)
    {
        SetData(json);
    }

    [PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public int chapter { get; set; }
    public int copyType { get; set; }
    public string openBox { get; set; }

    public void SetData(JsonData json)
    {
        id = int.Parse(json["id"].ToString());
        uid = int.Parse(json["uid"].ToString());
        chapter = int.Parse(json["chapter"].ToString());
        copyType = int.Parse(json["copyType"].ToString());
        // openBox is kept as the raw string and is neither split nor parsed.
        openBox = json["openBox"].ToString();
    }
}
