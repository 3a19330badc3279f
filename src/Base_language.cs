/*
 * Localization row keyed by id, with ch and language text columns.
 */
using System.Xml.Serialization;
using SimpleSQL;

public class Base_language
{
    public Base_language() {}
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public string ch { get; set; }
    public string language { get; set; }
}
