/*
 * Builds one entry from JSON in its constructor, copying only the keys that exist and leaving the
 * other fields at their default values.
 */
using LitJson;
using System.Security.Cryptography;
using SimpleSQL;
using UnityEngine;
using System;
using System.Security.Cryptography.X509Certificates;

public class User_social_black
{
    public int id;
    public int uid;
    public int fid;
    public string name;
    public int lv;
    public int fight;
    public int status;
    public int iconId;

    public User_social_black(JsonData jsonData) {
        if (jsonData.Keys.Contains("id"))
        {
            // Each number is parsed from the string form of its value, so a numeric string is
            // accepted as well as a JSON number.
            id=int.Parse(jsonData["id"].ToString());
        }
        if (jsonData.Keys.Contains("uid"))
        {
            uid = int.Parse(jsonData["uid"].ToString());
        }
        if (jsonData.Keys.Contains("fid"))
        {
            fid = int.Parse(jsonData["fid"].ToString());
        }
        if (jsonData.Keys.Contains("name"))
        {
            name = jsonData["name"].ToString();
        }
        if (jsonData.Keys.Contains("lv"))
        {
            lv = int.Parse(jsonData["lv"].ToString());
        }
        if (jsonData.Keys.Contains("fight"))
        {
            fight = int.Parse(jsonData["fight"].ToString());
        }
        if (jsonData.Keys.Contains("status"))
        {
            status = int.Parse(jsonData["status"].ToString());
        }
        if (jsonData.Keys.Contains("roleId"))
        {
            // iconId is filled from the roleId key; no iconId key is read.
            iconId = int.Parse(jsonData["roleId"].ToString());
        }
    }
}
