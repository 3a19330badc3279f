/*
 * Serializable growth row keyed by id, combining grow, star and phase numbers with lvLimit,
 * material text and two float increments.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_grow
{
    public Base_grow() {}
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public int grow { get; set; }
    public int star { get; set; }
    public int phase { get; set; }
    public int lvLimit { get; set; }
    public string material { get; set; }
    public float growUp { get; set; }
    public float phaseUp { get; set; }
}
