/*
 * Serializable award row spanning minlv to maxlv, with award text.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_guild_fight_award
{
    public Base_guild_fight_award() { }
    public int minlv { get; set; }
    public int maxlv { get; set; }
    public string award { get; set; }
}
