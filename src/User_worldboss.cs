/*
 * Holds one world-boss hurt entry read from JSON, with the friend's name, lv and roleId taken from
 * an optional nested friend object.
 */
using LitJson;

public class User_worldboss
{
    public User_worldboss(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }

    public int uid { get; set; }

    public int fid { get; set; }

    public string name { get; set; }

    public int hurt { get; set; }

    public int datetime { get; set; }

    public int lv { get; set; }

    public int roleId { get; set; }


    public void SetData(JsonData data)
    {
        this.id = (int)data["id"];
        this.uid = (int)data["uid"];
        this.fid = (int)data["fid"];
        this.hurt = (int)data["hurt"];
        this.datetime = (int)data["datetime"];
        // id, uid, fid, hurt and datetime are required. name, lv and roleId are read only when
        // friend is present and otherwise stay at their default values.
        if (data.Keys.Contains("friend"))
        {
            name = data["friend"]["name"].ToString();
            lv = int.Parse(data["friend"]["lv"].ToString());
            roleId = int.Parse(data["friend"]["roleId"].ToString());
        }
    }
}
