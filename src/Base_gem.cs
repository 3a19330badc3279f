/*
 * Gem table row whose property column holds JSON text, which PropertyData parses on demand with
 * LitJson and caches in propertyData.
 */
using System.Xml.Serialization;
using LitJson;

public class Base_gem
{
    public Base_gem() { }
    public int id { get; set; }
    public string name { get; set; }
    public int quality { get; set; }
    public string property { get; set; }
    public int type { get; set; }
    public int prevStoneID { get; set; }
    public int nextStoneID { get; set; }
    public int lv { get; set; }
    public string info { get; set; }
    public string urlPic { get; set; }

    public JsonData propertyData;

    public JsonData PropertyData {
        get {
            // Parses once, on the first read that finds text; when property is null or empty
            // nothing is parsed, the result stays null and the check repeats on each read.
            if (propertyData == null && !string.IsNullOrEmpty(property))
            {
                propertyData = JsonMapper.ToObject(property);
            }
            return propertyData;
        }
    }
}
