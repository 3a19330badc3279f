/*
 * Holds one lucky-wheel win record whose SetData copies only the keys that the JSON object
 * contains.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using SimpleSQL;
using UnityEngine;
using System;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// 幸运大转盘 中奖记录
/// </summary>
public class User_wheel_log
{
    public User_wheel_log()
    {
    }

    public User_wheel_log(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int pid { get; set; }
    public int uid { get; set; }
    public string name { get; set; }
    public int type { get; set; }
    public int time { get; set; }
    public string content { get; set; }

    public void SetData(JsonData data)
    {
        // JsonData is viewed as IDictionary once so that each key can be tested with Contains, and
        // absent keys leave the property as it was. Present values are cast directly, so numbers
        // must be JSON integers and name and content must be JSON strings.
        System.Collections.IDictionary key = data as System.Collections.IDictionary;

        if (key.Contains("id"))
        {
            id = (int)data["id"];
        }
        if (key.Contains("pid"))
        {
            pid = (int)data["pid"];
        }
        if (key.Contains("uid"))
        {
            uid = (int)data["uid"];
        }
        if (key.Contains("name"))
        {
            name = (string)data["name"];
        }
        if (key.Contains("type"))
        {
            type = (int)data["type"];
        }
        if (key.Contains("time"))
        {
            time = (int)data["time"];
        }
        if (key.Contains("content"))
        {
            content = (string)data["content"];
        }
    }
}
