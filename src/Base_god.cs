/*
 * Serializable god row keyed by id, whose comma-separated openNeed text is split lazily into the
 * OpenNeed array.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_god
{
    public Base_god() { }
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public string name { get; set; }
    public string gem { get; set; }
    public string info { get; set; }
    public string openNeed { get; set; }

    private string[] _openNedd = null;
    public string[] OpenNeed
    {
        get
        {
            // The split runs on the first read and is cached, so later changes to openNeed are not
            // reflected.
            if (_openNedd == null)
            {
                _openNedd = openNeed.ToArray(',', true, true);
            }
            return _openNedd;
        }
    }
}
