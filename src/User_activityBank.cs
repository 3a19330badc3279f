/*
 * Bank activity state from JSON. Every key is read without a presence check; awards and status are
 * comma lists split by the ToArray extension, and firstTime and isReturn are parsed from the
 * value's text.
 */
using LitJson;

public class User_activityBank 
{
    public User_activityBank(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }//玩家 ID
    public int uid { get; set; }//玩家 UID
    public int onceDeposit { get; set; }//单次充值额度
    public int onceAward { get; set; }//存取金钱下限
    public int deposit { get; set; }//存储金钱数量
    public int income { get; set; }//预计收益
    public string[] awards { get; set; }//收益记录
    public string[] status { get; set; }//奖励领取Id的集合
    public int firstTime { get; set; }//首次开启的时间（当前时间+7天）
    public bool isReturn { get; set; }//是否把本金映射给客户端


    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        onceDeposit = (int)data["onceDeposit"];
        onceAward = (int)data["onceAward"];
        deposit = (int)data["deposit"];
        income = (int)data["income"];
        awards = data["awards"].ToString().ToArray(',',true,true);
        status = data["status"].ToString().ToArray(',', true, true);
        firstTime = int.Parse(data["firstTime"].ToString());
        // bool.Parse accepts "true" or "false" in any letter case, so isReturn may arrive as a
        // JSON boolean or as that text.
        isReturn = bool.Parse(data["isReturn"].ToString());
    }
}
