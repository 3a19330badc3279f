/*
 * Holds a user's count of one egg item and lazily links it to its base row. SetData copies only
 * the keys present. BaseData queries the local base_plan_egg_item table by eid the first time it
 * is read.
 */
using System;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public class User_plan_egg_item
{
    private Base_plan_egg_item baseData;

    public User_plan_egg_item(JsonData jd)
    {
        SetData(jd);
    }

    public User_plan_egg_item()
    {
    }

    public int id { set; get; }
    public int zoneid { set; get; }
    public int pid { set; get; }
    public int uid { set; get; }
    public int eid { set; get; }
    public int num { set; get; }

    /// <summary>
    /// The first non-null result is cached for the object's lifetime, so changing eid afterwards
    /// does not trigger a new query. A null result is queried again on the next read.
    /// </summary>
    public Base_plan_egg_item BaseData
    {
        get
        {
            if (baseData == null)
            {
                baseData = Singleton.Instance.DBH.SelectFirstDB<Base_plan_egg_item>("base_plan_egg_item", "id=" + eid, string.Empty);
            }
            return baseData;
        }
    }
    public void SetData(JsonData jd)
    {
        if(((IDictionary)jd).Contains("id"))
            id = (int)jd["id"];
        if (((IDictionary)jd).Contains("zoneid"))
            zoneid = (int)jd["zoneid"];
        if (((IDictionary)jd).Contains("pid"))
            pid = (int)jd["pid"];
        if (((IDictionary)jd).Contains("uid"))
            uid = (int)jd["uid"];
        if (((IDictionary)jd).Contains("eid"))
            eid = (int)jd["eid"];
        if (((IDictionary)jd).Contains("num"))
            num = (int)jd["num"];
    }
}
