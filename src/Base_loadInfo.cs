/*
 * Row keyed by id holding info text and an openLv number.
 */
using System.Xml.Serialization;
using SimpleSQL;
public class Base_loadInfo
{
    public Base_loadInfo() { }
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public string info { get; set; }
    public int openLv { get; set; }
}
