/*
 * Raid-count state for a player filled from JSON, with id marked as the table key through
 * SimpleSQL's PrimaryKeyAttribute.
 */
using LitJson;
using SimpleSQL;

public class User_Raids
{
    public User_Raids(JsonData json)
    {
        SetData(json);
    }
     [PrimaryKeyAttribute]
    public int id { get; set; }//自增id【解决表的主键】

    public int uid { get; set; }//玩家唯一id

    public int raidsNum { get; set; }//今日次数
   
    public int recoveryET { get; set; }//下次次数回复时间

    public int addRaidsNum { get; set; }//当前额外积攒的次数哦

    public long todayLogin { get; set; }//当日登陆时间
  

    public void SetData(JsonData json)
    {
        id = (int)json["id"];
        // uid, addRaidsNum and todayLogin go through ToString and Parse, so they may arrive as
        // JSON numbers or numeric strings.
        uid = int.Parse(json["uid"].ToString());
        raidsNum = (int)json["raidsNum"];
        // Stored as seconds remaining rather than as a timestamp: the server's recovery time minus
        // Singleton.Instance.curServerTime, for example 1000 - 940 = 60; the value goes negative
        // once that time has passed.
        recoveryET = (int)json["recoveryET"]- Singleton.Instance.curServerTime;
        addRaidsNum = int.Parse(json["addRaidsNum"].ToString());
        todayLogin = long.Parse(json["todayLogin"].ToString());
    }
}
