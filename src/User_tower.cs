/*
 * Holds one user's tower state, filled by setData from whichever keys the JSON object contains. An
 * absent key keeps the field's current value. Most values are cast directly, so they must already
 * be of the matching JSON type.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class User_tower
{
    public int id;
    public int uid;
    public string name;
    public int fight;
    public int rank;
    public int part;
    public int layer;
    public int maxLayer;
    public int num;
    public int box;
    public int isGet;
    public int passlayer;
    public bool isPass;
    public int oldpart;

    public User_tower(JsonData data)
    {
        setData(data);
    }

    public void setData(JsonData data)
    {
        if (((IDictionary)data).Contains("id"))
            id = (int)data["id"];
        if (((IDictionary)data).Contains("uid"))
            uid = (int)data["uid"];
        if (((IDictionary)data).Contains("name"))
            name = (string)data["name"];
        if (((IDictionary)data).Contains("fight"))
            fight = (int)data["fight"];
        if (((IDictionary)data).Contains("rank"))
            rank = (int)data["rank"];
        if (((IDictionary)data).Contains("part"))
            part = (int)data["part"];
        if (((IDictionary)data).Contains("layer"))
            layer = (int)data["layer"];
        if (((IDictionary)data).Contains("maxLayer"))
            maxLayer = (int)data["maxLayer"];
        if (((IDictionary)data).Contains("num"))
            num = (int)data["num"];
        if (((IDictionary)data).Contains("box"))
            box = (int)data["box"];
        if (((IDictionary)data).Contains("isGet"))
            isGet = bool.Parse(data["isGet"].ToString()) == true ? 1 : 0;
        if (((IDictionary)data).Contains("passlayer"))
            passlayer = (int)data["passlayer"];
        if (((IDictionary)data).Contains("isPass"))
            isPass = (bool)data["isPass"];
        if (((IDictionary)data).Contains("oldpart"))
            oldpart = int.Parse(data["oldpart"].ToString());
    }
}
