/*
 * Serializable talent row keyed by id, with lv, gold, gift and box integers and award text.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_maidTalent
{
    public Base_maidTalent() { }
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public int lv { get; set; }
    public int gold { get; set; }
    public int gift { get; set; }
    public int box { get; set; }
    public string award { get; set; }
}
