/*
 * Holds one user's record for a plan, filled from a LitJson object either by the JSON constructor
 * or by later calls to SetData. SetData copies only the keys present, so it also works as a
 * partial update over earlier values. Numeric fields go through ToString and int.Parse, so both a
 * JSON number and a numeric string are accepted.
 */
using System;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class User_plan 
{
    public User_plan(){
      
    }

    public User_plan(JsonData json)
    {
        SetData(json);
    }

    [PrimaryKey]
    /// <summary>
    /// 唯一标识
    /// </summary>
    public int id{ get; set; }

    /// <summary>
    /// 用户id
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 计划ID
    /// </summary>
    public int pid { get; set; }

    /// <summary>
    /// 已领取的奖励ID
    /// </summary>
    public string[] gets { get; set; }

    /// <summary>
    /// 总修改次数
    /// </summary>
    public int sum { get; set; }

    /// <summary>
    /// 计划结束时间
    /// </summary>
    public int ET { get; set; }

    /// <summary>
    /// 计划类型字符串
    /// </summary>
    public string typeName { get; set; }

    /// <summary>
    /// 用于界面显示
    /// </summary>
    public string sumNote { get; set; }

    /// <summary>
    /// 用于客户端间通讯
    /// </summary>
    public string property { get; set; }

    /// <summary>
    /// 面板提示信息
    /// </summary>
    public string info { get; set; }

    /// <summary>
    /// Each key is optional, and an absent key leaves its property as it was, so a reply carrying
    /// only {"sum": 3} changes sum alone. int.Parse throws FormatException when a numeric key holds
    /// non-numeric text.
    /// </summary>
    public void SetData(JsonData json)
    {
        if (((IDictionary)json).Contains("id"))
        {
            id = int.Parse(json["id"].ToString());
        }
        if (((IDictionary)json).Contains("uid"))
        {
            uid = int.Parse(json["uid"].ToString());
        }
        if (((IDictionary)json).Contains("pid"))
        {
            pid = int.Parse(json["pid"].ToString());
        }
        if (((IDictionary)json).Contains("gets"))
        {
            // gets arrives as a single JSON value and is turned into a string array through the
            // string ToArray extension.
            gets = json["gets"].ToString().ToArray();
        }
        if (((IDictionary)json).Contains("sum"))
        {
            sum = int.Parse(json["sum"].ToString());
        }
        if (((IDictionary)json).Contains("ET"))
        {
            ET = int.Parse(json["ET"].ToString());
        }
        if (((IDictionary)json).Contains("typeName"))
        {
            typeName = json["typeName"].ToString();
        }
        if (((IDictionary)json).Contains("sumNote"))
        {
            sumNote = json["sumNote"].ToString();
        }
        if (((IDictionary)json).Contains("property"))
        {
            property = json["property"].ToString();
        }
        if (((IDictionary)json).Contains("info"))
        {
            info = json["info"].ToString();
        }
    }

}
