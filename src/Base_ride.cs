//------------------------------------------------------------------------------
//  此代码是通过SuperMap自动生成，请不要更改。
//------------------------------------------------------------------------------

using System;
using LitJson;
using SimpleSQL;


[Serializable]
public class Base_ride
{
	/// <summary>
	/// Marked as the SimpleSQL primary key, so each ride row is identified by its id.
	/// </summary>
	[PrimaryKey]
    public int id { set; get; }

	public string name { set; get; }

	/// <summary>
	/// Base_ride_group.Rides gathers the rides whose groupId equals that group's id.
	/// </summary>
	public int groupId { set; get; }

	public int quality { set; get; }

	public int lvMax { set; get; }

	public int exId { set; get; }

	public int nextId { set; get; }

	public int skillId { set; get; }

	public string property { set; get; }
    /// <summary>
    /// Cache for the parsed form of property. It stays null until PropertyData is first read while
    /// property is non-empty.
    /// </summary>
    private JsonData propertyData = null;
    public JsonData PropertyData
    {
        get
        {
            // The JSON is parsed only once. Later reads return the cached object, so changing
            // property after the first read does not refresh PropertyData. A null or empty
            // property leaves the cache null, and the getter returns null.
            if (propertyData == null && !string.IsNullOrEmpty(this.property))
            {
                propertyData = JsonMapper.ToObject(this.property);
            }
            return propertyData;
        }
    }

	public string propertyUp { set; get; }
    private JsonData propertyDataUp = null;
    /// <summary>
    /// Uses the same lazy parse-and-cache as PropertyData, but on propertyUp with its own cache
    /// field.
    /// </summary>
    public JsonData PropertyDataUp
    {
        get
        {
            if (propertyDataUp == null && !string.IsNullOrEmpty(this.propertyUp))
            {
                propertyDataUp = JsonMapper.ToObject(this.propertyUp);
            }
            return propertyDataUp;
        }
    }

	public int shopId { set; get; }

	public int achvId { set; get; }

	public int activityId { set; get; }

	public string info { set; get; }

	public string urlPic { set; get; }

	public string urlSwf { set; get; }

	public float coin { set; get; }

	public int stone { set; get; }

	public int showMan { set; get; }

	public string sound { set; get; }

	public int vip { set; get; }

	public int signId { set; get; }

	public int firstRecharge { set; get; }

	public int tower { set; get; }

	public float food { set; get; }

	public int isPokedex { set; get; }

	public string price { set; get; }

	public int isHatch { set; get; }

}
