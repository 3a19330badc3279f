/*
 * Holds a user's puzzle progress, built from a LitJson object whose keys are each optional in
 * SetData.
 */
using System;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class User_puzzle
{
    public User_puzzle(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }

    public int uid { get; set; }

    public string[] status { get; set; }

    /// <summary>
    /// 已兑换
    /// </summary>
    public int isGet { get; set; }

    public void SetData(JsonData data)
    {
        // JsonData implements IDictionary, so this view is used for the key checks while the
        // values are read through the indexer.
        IDictionary ti = data;
        if (ti.Contains("id"))
            id = (int)data["id"];
        if (ti.Contains("uid"))
            uid = (int)data["uid"];
        if (ti.Contains("status"))
            status = data["status"].ToString().ToArray();
        if (ti.Contains("isGet"))
            isGet = int.Parse(data["isGet"].ToString());
    }

}
