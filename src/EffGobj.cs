/*
 * Names an effect prefab by bundle and asset name and converts to and from a small JSON object. It
 * derives an integer id by hashing both names joined with a bar, and that id serves as the effect
 * pool key.
 */
using System;
using LitJson;

/// <summary>
/// 特效预制体：所在包 ab 和名字 name
/// </summary>
[Serializable]
public class EffGobj
{
    public string ab = string.Empty;
    public string name = string.Empty;

    public EffGobj()
    {
    }

    public EffGobj(string json)
    {
        JsonData d = JsonMapper.ToObject(json);
        ab = d["ab"].ToString();
        name = d["name"].ToString();
    }

    public int id
    {
        get { return (ab + "|" + name).GetHashCode(); }
    }

    public bool hasData
    {
        get { return !string.IsNullOrEmpty(ab) && !string.IsNullOrEmpty(name); }
    }

    public string ToJson()
    {
        JsonData d = new JsonData();
        d["ab"] = ab;
        d["name"] = name;
        return d.ToJson();
    }
}
