/*
 * Serializable key–value row whose string type column is the SimpleSQL primary key.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_guild_manito
{
    public Base_guild_manito() { }

    [PrimaryKeyAttribute]
    public string type { get; set; }
    public string value { get; set; }
}
