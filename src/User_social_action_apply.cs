/*
 * Parses one social action apply entry from JSON into public fields in the constructor. Only keys
 * that are present are read, and info is left for callers to set.
 */
using LitJson;
using System.Security.Cryptography;
using SimpleSQL;
using UnityEngine;
using System;
using System.Security.Cryptography.X509Certificates;

public class User_social_action_apply
{
    public int id;
    public int fid;
    public string fName;
    public int lv;
    public int iconId;
    public int time;
    public bool isGive;

    public SocialBLL.SocialFriendInfo info;

    public User_social_action_apply(JsonData jsonData)
    {
        // Numbers go through int.Parse of their string form, so they may arrive as JSON numbers or
        // as numeric strings. isGive is cast instead, so it must be a JSON boolean.
        if (jsonData.Keys.Contains("id"))
        {
            id = int.Parse(jsonData["id"].ToString());
        }
        if (jsonData.Keys.Contains("fid"))
        {
            fid = int.Parse(jsonData["fid"].ToString());
        }
        if (jsonData.Keys.Contains("fName"))
        {
            fName = jsonData["fName"].ToString();
        }
        if (jsonData.Keys.Contains("lv"))
        {
            lv = int.Parse(jsonData["lv"].ToString());
        }
        if (jsonData.Keys.Contains("isGive"))
        {
            isGive = (bool)jsonData["isGive"];
        }
        if (jsonData.Keys.Contains("time"))
        {
            time = int.Parse(jsonData["time"].ToString());
        }
        if (jsonData.Keys.Contains("formation"))
        {
            // iconId is the first comma-separated element of formation, parsed as an integer.
            string[] tspl = jsonData["formation"].ToString().ToArray(',', true);
            iconId = int.Parse(tspl[0]);
        }
    }
}
