/*
 * Accumulation timers and counts read from JSON with every key required.
 */
using LitJson;

public class User_ads {
    public User_ads(JsonData data)
    {
        //int一个Id  int 玩家唯一ID  int 目标累积时间戳 int 目标累积当前时间戳 str 活动状态 (对应目标id)
        SetData(data);
    }

    public int id { get; set; }
    public int uid { get; set; }//玩家唯一id
    public long goldTimer { get; set; }//目标累积时间戳
    public long goldCurrTime { get; set; }//目标累积当前时间戳
    public float goldNum { get; set; }//智慧之冠数量
    public long actionTimer { get; set; }//目标累积时间戳
    public long actionCurrTime { get; set; }//目标累积当前时间戳
    public float actionNum { get; set; }//麒麟冠数量

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        // The timer fields are cast from JSON integers and then widened to long, so their values
        // must fit in int.
        goldTimer = (int)data["goldTimer"];
        goldCurrTime = (int)data["goldCurrTime"];
        // goldNum and actionNum are parsed from text, so they accept integer or decimal JSON.
        goldNum = float.Parse(data["goldNum"].ToString());
        actionTimer = (int)data["actionTimer"];
        actionCurrTime = (int)data["actionCurrTime"];
        actionNum = float.Parse(data["actionNum"].ToString()); 
    }
}
