/*
 * Holds a user's relic record, and SetData requires every key.
 */
using System;
using SimpleSQL;
using LitJson;
public class User_relics
{
    public User_relics(JsonData data)
    {
        SetData(data);
    }

     public int id { get; set; }

    public int uid { get; set; }

    public string[] relics{ get; set; }

    public int copy { get; set; }

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        // Splits the comma list as it stands, so "3,5,7" gives three entries and an empty string
        // gives one empty entry.
        relics = ((string)data["relics"]).Split(',');
        copy = (int)data["copy"];
    }
}
