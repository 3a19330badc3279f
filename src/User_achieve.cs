/*
 * One achievement record from JSON, paired with its Base_achieve definition. baseData is fetched
 * lazily from the base_achieve table by aid through Singleton.Instance.DBH and cached; SetData and
 * clearBase both drop the cache, so the next read queries again with the current aid.
 */
using LitJson;

using UnityEngine;

public class User_achieve {
    public User_achieve(JsonData data)
    {
        //int一个Id  int 玩家唯一ID  int 活动ID  int 活动类型 int 活动目标 int 活动状态 (对应成就表的base映射属性)
        SetData(data);
    }

    //model字段  [基本都是默认单表关系]

	public  int id { get; set; }
    public int uid { get; set; }
    public int aid { get; set; }
    public int type { get; set; }
    public int progress { get; set; }
    public int status { get; set; }


    Base_achieve _baseData;
    public  Base_achieve baseData
    {
        get
        {       
            if (_baseData == null)               
            {
                // Takes the first row whose id equals aid; while the result is null, every read
                // runs the query again.
                _baseData = Singleton.Instance.DBH.SelectFirstDB<Base_achieve>("base_achieve", "id=" + aid, string.Empty);
            }
            return _baseData;
        }
    }

    public void clearBase()
    {
        _baseData = null;
    }

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        aid = (int)data["aid"];
        type = (int)data["type"];
        progress = (int)data["progress"];
        status = (int)data["status"];
        _baseData = null;
    }
}
