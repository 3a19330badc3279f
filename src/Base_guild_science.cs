/*
 * Guild science row whose guildLv, exp, count and quality columns are comma-separated lists. Each
 * list property splits its column on first read through the ToArray extension and caches the array
 * in a backing field, so the strings must be set before that first read; later edits to them are
 * not reflected.
 */
using System.Xml.Serialization;

public class Base_guild_science
{
    /// <summary>
    /// Backing cache for ListQuility; being public, it can be assigned from outside, and setting it
    /// to null makes the next read split quality again.
    /// </summary>
    public string[] _listQuality = null;
    public Base_guild_science() {}
    public int id { get; set; }
    public string name { get; set; }
    public string type { get; set; }
    public string info { get; set; }
    public string nextInfo { get; set; }
    public string urlPic { get; set; }
    public int sort { get; set; }
    public string cost { get; set; }
    public string exp { get; set; }
    public string guildLv { get; set; }
    public string count { get; set; }
    public string quality { get; set; }
    public string[] ListGuildLv
    {
        get
        {
            // The backing field _listGuildLv is declared further down; field order has no effect
            // here.
            if (_listGuildLv == null)
            {
                _listGuildLv = guildLv.ToArray(',', true, true);
            }
            return _listGuildLv;
        }
    }

    private string[] _listExp = null;
    public string[] ListExp
    {
        get
        {
            if (_listExp == null)
            {
                _listExp = exp.ToArray(',', true, true);
            }
            return _listExp;
        }
    }

    private string[] _listGuildLv = null;

    private string[] _listCount = null;
    public string[] ListCount
    {
        get
        {
            if (_listCount == null)
            {
                _listCount = count.ToArray(',', true, true);
            }
            return _listCount;
        }
    }

    public string[] ListQuility
    {
        get
        {
            if (_listQuality == null)
            {
                _listQuality = quality.ToArray(',', true, true);
            }
            return _listQuality;
        }
    }
}
