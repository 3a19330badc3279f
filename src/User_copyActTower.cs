/*
 * Holds one reached tower layer from LitJson data. The matching Base_copyActivityTower row is
 * looked up on the first read of baseData and cached until setData brings a towerid.
 */
using System.Collections;
using LitJson;

/// <summary>
/// One tower layer the player has reached: towerid names its base_copyActivity_tower row.
/// </summary>
public class User_copyActTower
{
    public int id;
    public int uid;
    public int towerid;
    public int layer;
    public bool isPass;

    Base_copyActivityTower _baseData;

    public User_copyActTower(JsonData data)
    {
        setData(data);
    }

    public void setData(JsonData data)
    {
        if (((IDictionary)data).Contains("id"))
            id = int.Parse(data["id"].ToString());
        if (((IDictionary)data).Contains("uid"))
            uid = int.Parse(data["uid"].ToString());
        if (((IDictionary)data).Contains("towerid"))
        {
            towerid = int.Parse(data["towerid"].ToString());
            // Drops the cached row so the next baseData read queries with the new towerid, even
            // when the number is unchanged.
            _baseData = null;
        }
        if (((IDictionary)data).Contains("layer"))
            layer = int.Parse(data["layer"].ToString());
        if (((IDictionary)data).Contains("isPass"))
            isPass = bool.Parse(data["isPass"].ToString());
    }

    public Base_copyActivityTower baseData
    {
        get
        {
            if (_baseData == null)
                _baseData = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivityTower>("base_copyActivity_tower", "id=" + towerid, string.Empty);
            return _baseData;
        }
    }
}
