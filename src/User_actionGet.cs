/*
 * Claim status list and reset time, built either from a full JSON row or from the actGet string
 * and actGetTime pair that User passes to OnActionGetNew. Both paths split the comma list with the
 * ToArray extension, and Load refreshes an existing instance from the same pair. id and uid stay 0
 * on the pair path.
 */
using LitJson;

public class User_actionGet 
{

    public User_actionGet(JsonData data)
    {
        SetData(data);
    }

    public User_actionGet(string actGet, int actGetTime)
    {
        status = actGet.ToArray(',',true,true);
        lastTime = actGetTime;
    }

    public int id { get; set; }
    public int uid { get; set; }//玩家唯一id
    public string[] status { get; set; }
    public int lastTime { get; set; }//重置领取时间

    public void Load(string actGet, int actGetTime)
    {
        status = actGet.ToArray(',', true, true);
        lastTime = actGetTime;
    }

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        status = data["status"].ToString().ToArray(',', true, true);
        lastTime = (int)data["lastTime"];
    }
}
