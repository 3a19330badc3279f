/*
 * Serializable guild activity row keyed by id; type is a string here, while sort and num are
 * integers.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_guild_active
{
    public Base_guild_active() { }
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public string name { get; set; }
    public string type { get; set; }
    public int sort { get; set; }
    public int num { get; set; }
}
