/*
 * One activity progress record from JSON; gets holds the comma list of claimed rounds, and isGet
 * answers whether a given round id is in it.
 */
using LitJson;

public class User_activity {

    public User_activity(JsonData d)
    {
        SetData(d);
    }

    public int id{get; set;}

    public int uid { get; set; }//玩家唯一id

    public int aid { get; set; }

    public string gets { get; set; }
        
    public int sum {get; set; }//定时活动领取轮次数

    string[] getarrs;
    public bool isGet(int sumID)
    {
        if (gets == null && gets == string.Empty)
        {
            return false;
        }
        // Splits gets on first use and keeps the pieces in getarrs, then compares each piece with
        // sumID as a decimal string. Example: gets "1,3" gives true for 3 and false for 2. SetData
        // clears getarrs so that a new gets is split again.
        if(getarrs==null)
            getarrs = gets.ToArray(',', true, true);
        for (int i = 0; i < getarrs.Length; i++)
        {
            if (getarrs[i] == sumID.ToString())
            {
                return true;
            }
        }
        return false;
    }

    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = int.Parse(d["uid"].ToString());
        aid = (int)d["aid"];
        gets = (string)d["gets"];
        sum = (int)d["sum"];
        getarrs = null;
    }

}
