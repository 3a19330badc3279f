/*
 * Ladder award row keyed by limitUp for SimpleSQL, with integer limitDown and pk, count and day
 * strings.
 */
using System.Xml.Serialization;
using SimpleSQL;

public class Base_ladder_awards
{
    public Base_ladder_awards() { }
    [PrimaryKeyAttribute]
    public int limitUp { get; set; }
    public int limitDown { get; set; }
    public string pk { get; set; }
    public string count { get; set; }
    public string day { get; set; }
}
