/*
 * Holds one world-boss invite record read from JSON, including an accept value and optional friend
 * data.
 */
using LitJson;
using SimpleSQL;

public class User_worldboss_invite
{
    public User_worldboss_invite(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }

    public int uid { get; set; }

    public int fid { get; set; }

    public int accept { get; set; }

    public int datetime { get; set; }

    public string name { get; set; }
    public int lv { get; set; }
    public int roleId { get; set; }

    public void SetData(JsonData data)
    {
        this.id = (int)data["id"];
        this.uid = (int)data["uid"];
        this.fid = (int)data["fid"];
        this.accept = (int)data["accept"];
        this.datetime = (int)data["datetime"];

        // The five top-level keys are required. The nested friend object, when present, must
        // itself contain name, lv and roleId.
        if (data.Keys.Contains("friend"))
        {
            name = data["friend"]["name"].ToString();
            lv = int.Parse(data["friend"]["lv"].ToString());
            roleId = int.Parse(data["friend"]["roleId"].ToString());
        }
    }
}
