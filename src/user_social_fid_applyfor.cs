/*
 * Builds a friend-application record from JSON. Each numeric field is parsed only when its key
 * exists; sortId and info are never filled from the JSON and stay unset until other code assigns
 * them.
 */
using UnityEngine;
using LitJson;
using fastJSON;

public class user_social_fid_applyfor
{
    public int id { get; set; }
    
    public int apply_id { get; set; }

    public int obj_id { get; set; }
    
    public int passtime { get; set; }

    public int sortId;
    public SocialBLL.SocialFriendInfo info;

    public user_social_fid_applyfor(JsonData jsonData)
    {
        if (jsonData.Keys.Contains("id"))
        {
            this.id = int.Parse(jsonData["id"].ToString());
        }
        if (jsonData.Keys.Contains("obj_id"))   
        {
            this.obj_id = int.Parse(jsonData["obj_id"].ToString());
        }
        if (jsonData.Keys.Contains("apply_id"))
        {
            this.apply_id = int.Parse(jsonData["apply_id"].ToString());
        }
        if(jsonData.Keys.Contains("passtime"))  
        {
            this.passtime = int.Parse(jsonData["passtime"].ToString());
        }
    }
    
}
