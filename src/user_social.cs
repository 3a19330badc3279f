/*
 * Holds one user's social counters, id lists and caps, filled from a server JSON object through
 * setData. Each key present overwrites its field and absent keys leave it untouched. Integer
 * fields are parsed from the value's text, so both a JSON number and a string of digits work. A
 * non-numeric value makes int.Parse throw part-way through, after the fields before it have
 * already been updated.
 */
using LitJson;
using System.Security.Cryptography;
using SimpleSQL;
using UnityEngine;
using System;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// Social summary for one user. The three limits are set only from server data.
/// </summary>
public class user_social {
    /// <summary>
    /// setData never reads a uid key, so this keeps whatever value was assigned to it directly.
    /// </summary>
    public int uid { get; set; }
    /// <summary>
    /// Holds the JSON value's text exactly as received; nothing in this class splits it into
    /// separate ids.
    /// </summary>
    public  string fids { get; set; }
    public  string sendids { get; set; }
    public int send_action { get; set; }
    public int accept_action { get; set; }
    public int waterNum { get; set; }
    public int firstVisitNum { get; set; }
    public int send_flower { get; set; }
    public string sendflowerfids { get; set; }
    public int flowerNum { get; set; }
    public int flowerNum9 { get; set; }
    public int rankid { get; set; }
    public bool isGet { get; set; }

    //发送的体力上限
    private int send_action_max = 0;

    public int SEND_ACTION_MAX
    {
        get {
            return this.send_action_max;
        }
    }

    //接受的体力上限
    private int accept_action_max = 0;

    public int ACCEPT_ACTION_MAX
    {
        get {
            return this.accept_action_max;
        }
    }

    //允许的最大好友数
    private int default_number_friends = 0;

    public int DEFAULT_NUMBEROF_FRIENDS
    {
        get {
            return this.default_number_friends;
        }
    }
    /// <summary>
    /// Updates only the fields whose keys are present, so earlier values survive a partial payload.
    /// </summary>
    public void setData(JsonData j)
    {
        if (j.Keys.Contains("send_action"))
        {
            send_action = int.Parse(j["send_action"].ToString());
        }
        if (j.Keys.Contains("accept_action"))
        {
            accept_action = int.Parse(j["accept_action"].ToString());
        }

        // sendids and fids are stored as text without parsing, so a malformed list is not caught
        // here.
        if (j.Keys.Contains("sendids"))
        {
            sendids = j["sendids"].ToString();
        }

        if (j.Keys.Contains("fids"))
        {
            fids = j["fids"].ToString();
        }

        // The three server-supplied caps can be read through read-only properties.
        if (j.Keys.Contains("SEND_ACTION_MAX"))
        {
            send_action_max = int.Parse(j["SEND_ACTION_MAX"].ToString());
        }
        if (j.Keys.Contains("ACCEPT_ACTION_MAX"))
        {
            accept_action_max = int.Parse(j["ACCEPT_ACTION_MAX"].ToString());
        }
        if (j.Keys.Contains("DEFAULT_NUMBEROF_FRIENDS"))
        {
            default_number_friends = int.Parse(j["DEFAULT_NUMBEROF_FRIENDS"].ToString());
        }
        if (j.Keys.Contains("waterNum"))
        {
            this.waterNum = int.Parse(j["waterNum"].ToString());
        }

        if (j.Keys.Contains("firstVisitNum"))
        {
            this.firstVisitNum = int.Parse(j["firstVisitNum"].ToString());
        }

        if (j.Keys.Contains("rankid"))
        {
            this.rankid = int.Parse(j["rankid"].ToString());
        }
        
        // Unlike the integer fields, a string such as "true" is not accepted here.
        if (j.Keys.Contains("isGet"))
        {
            // isGet must be a JSON boolean.
            this.isGet = (bool)j["isGet"];
        }
        if (j.Keys.Contains("send_flower"))
        {
            this.send_flower = int.Parse(j["send_flower"].ToString());
        }
        // Stored as raw text, the same way as sendids and fids.
        if (j.Keys.Contains("sendflowerfids"))
        {
            this.sendflowerfids = j["sendflowerfids"].ToString();
        }
        if (j.Keys.Contains("flowerNum"))
        {
            this.flowerNum = int.Parse(j["flowerNum"].ToString());
        }
        if (j.Keys.Contains("flowerNum9"))
        {
            this.flowerNum9 = int.Parse(j["flowerNum9"].ToString());
        }
    }
}
