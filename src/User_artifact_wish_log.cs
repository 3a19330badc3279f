/*
 * Wish log entry read from JSON with optional keys, linked to its Base_artifact_wish definition by
 * aid.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;

public class User_artifact_wish_log {

    public User_artifact_wish_log()
    {
    }

    public User_artifact_wish_log(JsonData jdata)
    {
        SetData(jdata);
    }

    public int id { get; set; }//id
    public int uid { get; set; }//玩家唯一id
    public int aid { get; set; }//祝福卡id
    public int endTime { get; set; }//到期时间
    public int isGet { get; set; }//是否领取，0为没领取，1为已经领取
    Base_artifact_wish baseData;
    /// <summary>
    /// Looked up on first read in DataPort.artifact.ListBaseArtifactWish by id equal to aid and
    /// then cached; a miss stays null and is searched again on the next read.
    /// </summary>
    public Base_artifact_wish BaseData
    {
        get {
            if (baseData == null)
            {
                baseData = DataPort.artifact.ListBaseArtifactWish.Find(d => d.id == aid);            
            }
            return baseData;
        }
    }

    public void SetData(JsonData jdata)
    {
        // The cache is cleared before any field changes, so the next BaseData read looks up aid
        // again even when only other keys arrive.
        baseData = null;
        IDictionary dic = jdata;
        if (dic.Contains("id"))
        {
            id = (int)jdata["id"];
        }
        if (dic.Contains("uid"))
        {
            uid = (int)jdata["uid"];
        }
        if (dic.Contains("aid"))
        {
            aid = (int)jdata["aid"];
        }
        if (dic.Contains("endTime"))
        {
            endTime = (int)jdata["endTime"];
        }
        if (dic.Contains("isGet"))
        {
            isGet = (int)jdata["isGet"];
        }
    }   
}
