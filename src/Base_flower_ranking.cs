/*
 * Serializable flower ranking row keyed by id for SimpleSQL, pairing integer min and max values
 * with an award string.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_flower_ranking
{
    public Base_flower_ranking() { }
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public int min { get; set; }
    public int max { get; set; }
    public string award { get; set; }
}
