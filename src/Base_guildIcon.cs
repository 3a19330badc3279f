/*
 * Serializable guild icon row keyed by id, holding quality, type, lv, info text and urlPic.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_guildIcon
{
    public Base_guildIcon() {}

    [PrimaryKeyAttribute]
    public int id { get; set; }
    public int quality { get; set; }
    public int type { get; set; }
    public int lv { get; set; }
    public string info { get; set; }
    public string urlPic { get; set; }
}
