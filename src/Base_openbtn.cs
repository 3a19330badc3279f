/// <summary>
/// Filled from a LitJson object through SetData, which copies only the keys that are present. A key
/// that is missing leaves its property as it was: the default on construction, or the earlier value
/// if SetData is called again. id, zoneid and channelid use int casts, while name goes through
/// ToString.
/// </summary>
public class Base_openbtn
{
    public Base_openbtn(LitJson.JsonData data)
    {
        SetData(data);
    }
    [SimpleSQL.PrimaryKey]
    public int id { get; set; }
    public int zoneid { get; set; }
    public int channelid { get; set; }
    public string name { get; set; }

    public void SetData(LitJson.JsonData data)
    {
        System.Collections.IDictionary iDic = data;
        
        if(iDic.Contains("id"))
        {
            id = (int)data["id"];
        }
        if(iDic.Contains("zoneid"))
        {
            zoneid = (int)data["zoneid"];
        }
        if(iDic.Contains("channelid"))
        {
            channelid = (int)data["channelid"];
        }
        if(iDic.Contains("name"))
        {
            name = data["name"].ToString();
        }
    }
}
