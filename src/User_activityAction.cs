/*
 * Claim status list and reset time for an activity, read from JSON with every key required; status
 * is the comma list split by the ToArray extension.
 */
using LitJson;

public class User_activityAction 
{

    public User_activityAction(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int uid { get; set; }//玩家唯一id
    public string[] status { get; set; }
    public int lastTime { get; set; }//重置领取时间

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        status = data["status"].ToString().ToArray(',', true, true);
        lastTime = (int)data["lastTime"];
    }
}
