/*
 * Stores one visit entry built from JSON. SetData copies only the keys present, so absent keys
 * keep their prior or default value.
 */
using LitJson;
using System.Security.Cryptography;
using SimpleSQL;
using UnityEngine;
using System;
using System.Security.Cryptography.X509Certificates;

public class User_social_visit
{
    public User_social_visit(JsonData json)
    {
        SetData(json);
    }

    /// <summary>
    /// SimpleSQL's PrimaryKey attribute marks id as the table key.
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public int fid { get; set; }
    public int visitime { get; set; }
    public int type { get; set; }
    public string name { get; set; }

    public void SetData(JsonData json)
    {
        if (json.Keys.Contains("id")) {
            // Numbers are parsed from their string form, so numeric strings are accepted as well
            // as JSON numbers.
            this.id = int.Parse(json["id"].ToString());
        }
        if (json.Keys.Contains("uid")) {
            this.uid = int.Parse(json["uid"].ToString());
        }
        if (json.Keys.Contains("fid")) {
            this.fid = int.Parse(json["fid"].ToString());
        }
        if (json.Keys.Contains("visitime")) {
            this.visitime = int.Parse(json["visitime"].ToString());
        }
        if (json.Keys.Contains("type")) {
            this.type = int.Parse(json["type"].ToString());
        }
        if (json.Keys.Contains("name")) {
            this.name = json["name"].ToString();
        }
    }
}
