/*
 * A plain record of a user's plunder counters per zone, filled field by field from a JSON object
 * through SetData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using SimpleSQL;
using LitJson;
using FluorineFx;
using FluorineFx.AMF3;
using FluorineFx.IO;

/// <summary>
/// 用户掠夺记录
/// </summary>
public class User_snatch
{
    /// <summary>
    /// Every property stays at 0 until SetData runs.
    /// </summary>
    public User_snatch() { }
    /// <summary>
    /// 分区id
    /// </summary>
    public int zoneid { get; set; }
    /// <summary>
    /// id
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 用户id
    /// </summary>
    public int uid { get; set; }
    /// <summary>
    /// 今日掠夺次数
    /// </summary>
    public int today_times { get; set; }
    /// <summary>
    /// 总计掠夺次数
    /// </summary>
    public int total_times { get; set; }
    /// <summary>
    /// 最后改变时间
    /// </summary>
    public int datetime { get; set; }

    /// <summary>
    /// 添加数据库数据
    /// </summary>
    /// <param name="jdata"></param>
    public void SetData(JsonData jdata)
    {
        // Each key is checked through the IDictionary view of JsonData, so an absent key leaves
        // that property unchanged instead of throwing. Present values are cast directly to int, so
        // they must be JSON integers.
        if (((IDictionary)jdata).Contains("id"))
        {
            this.id = (int)jdata["id"];
        }
        if (((IDictionary)jdata).Contains("zoneid"))
        {
            this.zoneid = (int)jdata["zoneid"];
        }
        if (((IDictionary)jdata).Contains("uid"))
        {
            this.uid = (int)jdata["uid"];
        }
        if (((IDictionary)jdata).Contains("today_times"))
        {
            this.today_times = (int)jdata["today_times"];
        }
        if (((IDictionary)jdata).Contains("total_times"))
        {
            this.total_times = (int)jdata["total_times"];
        }
        if (((IDictionary)jdata).Contains("datetime"))
        {
            this.datetime = (int)jdata["datetime"];
        }
    }
}
