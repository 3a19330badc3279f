/*
 * Wish card state from JSON, where each key is applied only if jd.Keys contains it, so a partial
 * packet keeps earlier values. The parameterless constructor leaves every field at its default.
 */
using System;
using LitJson;

using UnityEngine;

public class User_artifact_wish {
    public User_artifact_wish()
    {
    }

    public User_artifact_wish(JsonData jd)
    {
        SetData(jd);
    }

    public int id { get; set; }//祝福卡id
    public int uid { get; set; }
    public int lv { get; set; }//祝福卡等级
    public string free { get; set; }//祝福卡下次必得的品质
    public int time { get; set; }//祝福卡下次免费祈福的CD时间
    public int wish { get; set; }//下次祈福必得id
    public int free2 { get; set; }//祝福卡可选择免费祈福根数


    public void SetData(JsonData jd)
    {
        if (jd.Keys.Contains("id"))
        {
            id = (int)jd["id"];
        }
        if (jd.Keys.Contains("uid"))
        {
            uid = (int)jd["uid"];
        }
        if (jd.Keys.Contains("lv"))
        {
            lv = (int)jd["lv"];
        }
        if (jd.Keys.Contains("free"))
        {
            // ToString keeps free as text whatever JSON type arrives; every other field here is
            // cast from a JSON integer.
            free =jd["free"].ToString();
        }
        if (jd.Keys.Contains("time"))
        {
            time = (int)jd["time"];
        }
        if (jd.Keys.Contains("wish"))
        {
            wish= (int)jd["wish"];
        }
        if (jd.Keys.Contains("free2"))
        {
            free2 = (int)jd["free2"];
        }
    }
}
