/*
 * Purchase count for one activity-shop item, linked to its Base_activityShop definition. Assigning
 * aid runs SetBaseData, which scans DataPort.activity.baseActShop for the entry with that id and
 * stores it, or null if none matches, so baseData follows every aid change made through SetData.
 */
using LitJson;

public class User_activityShop 
{

    public User_activityShop(JsonData d)
    {
        SetData(d);
    }

   public int id { get; set; }//唯一的ID

    public int uid { get; set; }//玩家 ID

    /// <summary>
    /// Writing _aid directly skips the lookup and leaves baseData as it was.
    /// </summary>
    public int _aid { get; set; }
    public int aid { get { return _aid; } set { _aid = value; SetBaseData(); } }//商品映射的 ID
    public int cur { get; set; }//当前商品已购买的数量
    public Base_activityShop baseData { get; private set; }
        

    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        aid = (int)d["aid"];
        cur = (int)d["cur"];
    }

    void SetBaseData()
    {
        foreach (Base_activityShop data in DataPort.activity.baseActShop)
        {
            if (data.id == aid)
            {
                baseData = data; 
                return;
            }
        }
        baseData = null;
    }
}
