/*
 * One purchase log line for the treasure activity, read from JSON with every key required and the
 * name and content kept as raw strings.
 */
using LitJson;

public class User_activityTreasureLog {
    
    public User_activityTreasureLog(JsonData d)
    {
        SetData(d);
    }

    public int id { get; set; }
        public int uid { get; set; }//玩家 id
        public string name { get; set; }//玩家的名字
        public int time { get; set; }//购买时间
        public string content { get; set; }//描述记录
		
        public void SetData(JsonData d)
        {
            id = (int)d["id"];
            uid = (int)d["uid"];
            name = (string)d["name"];
            time = (int)d["time"];
            content = (string)d["content"];
        }
};
