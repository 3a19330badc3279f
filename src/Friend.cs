using LitJson;

/// <summary>
/// A friend whose farm can be visited. Each field is set only when its key is present.
/// </summary>
public class Friend
{
    public Friend(JsonData json)
    {
        SetData(json);
    }

    public JsonData uid;
    public string name;
    public int roleId;
    public int lv;
    public int vip;
    public bool isWater;
    public bool isFirstVisit;

    public void SetData(JsonData json)
    {
        if (json.Keys.Contains("uid")) {
            this.uid = json["uid"];
        }
        if (json.Keys.Contains("name")) {
            this.name = json["name"].ToString();
        }
        if (json.Keys.Contains("roleId")) {
            this.roleId = int.Parse(json["roleId"].ToString());
        }
        if (json.Keys.Contains("lv")) {
            this.lv = int.Parse(json["lv"].ToString());
        }
        if (json.Keys.Contains("vip")) {
            this.vip = int.Parse(json["vip"].ToString());
        }
        if (json.Keys.Contains("isWater")) {
            this.isWater = ToBool(json["isWater"]);
        }
        if (json.Keys.Contains("isFirstVisit")) {
            this.isFirstVisit = ToBool(json["isFirstVisit"]);
        }
    }

    static bool ToBool(JsonData value)
    {
        // The server sends flags either as booleans or as 0/1.
        if (value.IsBoolean)
            return (bool)value;
        return value.ToString() != "0";
    }
}
