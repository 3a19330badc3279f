/*
 * Holds a user's egg activity record for a plan, built from a LitJson object either at
 * construction or through SetData. SetData copies only the keys that are present, so repeated
 * calls merge updates into the same object.
 */
using System;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public class User_plan_egg
{

    public User_plan_egg()
    {
    }

    public User_plan_egg(JsonData data)
    {
        SetData(data);
    }

    public int id { set; get; }
    public int zoneid { set; get; }
    /// <summary>
    /// 计划ID
    /// </summary>
    public int pid { set; get; }
    /// <summary>
    /// 第几天的活动
    /// </summary>
    public int days { set; get; }
    public int uid { set; get; }
    /// <summary>
    /// 时间，补偿标识用
    /// </summary>
    public int ET { set; get; }
    /// <summary>
    /// 兑换次数
    /// </summary>
    public int num { set; get; }

    /// <summary>
    /// Values are cast straight to int, so a key holding a numeric string rather than a JSON int
    /// throws instead of being parsed.
    /// </summary>
    public void SetData(JsonData data)
    {
        if(((IDictionary)data).Contains("id"))
            id = (int)data["id"];
        if (((IDictionary)data).Contains("zoneid"))
            zoneid = (int)data["zoneid"];
        if (((IDictionary)data).Contains("pid"))
            pid = (int)data["pid"];
        if (((IDictionary)data).Contains("days"))
            days = (int)data["days"];
        if (((IDictionary)data).Contains("uid"))
            uid = (int)data["uid"];
        if (((IDictionary)data).Contains("ET"))
            ET = (int)data["ET"];
        if (((IDictionary)data).Contains("num"))
            num = (int)data["num"];
    }

}
