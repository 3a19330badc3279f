/*
 * Serializable guild sign row keyed by lv, with signAward, signNum and award kept as strings.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_guild_sign
{
    public Base_guild_sign() { }

    [PrimaryKeyAttribute]
    public int lv { get; set; }
    public string signAward { get; set; }
    public string signNum { get; set; }
    public string award { get; set; }
}
