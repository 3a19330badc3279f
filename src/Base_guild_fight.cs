/*
 * Guild fight row whose team column is a comma-separated list that lv reads by position.
 */
using System.Xml.Serialization;
using SimpleSQL;

public class Base_guild_fight
{
    public Base_guild_fight() { }
    public int id { get; set; }
    public string team { get; set; }
    public string award1 { get; set; }
    public string award2 { get; set; }

    public int lv(int tid)
    {
        // tid is 1-based: tid 1 returns the first entry, parsed as int.
        string[] lvs = team.ToArray(',', true, true);
        return int.Parse(lvs[tid -  1]);
    }
}
