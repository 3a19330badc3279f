/*
 * Serializable guild row keyed by lv, with integer exp, max, elders, open and todayExp columns and
 * no logic.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_guild
{
    public Base_guild() { }
    [PrimaryKeyAttribute]
    public int lv { get; set; }
    public int exp { get; set; }
    public int max { get; set; }
    public int elders { get; set; }
    public int open { get; set; }
    public int todayExp { get; set; }
}
