/*
 * Plain record of one row with string type, value and info.
 */
using System.Xml.Serialization;

public class Base_guild_craps
{
    public Base_guild_craps() { }

    public string type { get; set; }
    public string value { get; set; }
    public string info { get; set; }
}
