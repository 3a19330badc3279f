/*
 * Serializable row keyed by id, with a float speedup and integer openHigh and openCon values.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_maidOther
{
    public Base_maidOther() { }
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public float speedup { get; set; }
    public int openHigh { get; set; }
    public int openCon { get; set; }
}
