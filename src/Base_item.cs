/*
 * Serializable item row keyed by id that extends styleCell, with type codes given by the constants
 * below. Its property column holds JSON text, which propertyData parses with LitJson on first read
 * and then caches.
 */
using System;
using System.Xml.Serialization;
using LitJson;
using SimpleSQL;

[Serializable()]
public class Base_item : styleCell
{
    /// <summary>
    /// 道具  type=5 不可倒扣
    /// </summary>
    public const int Type_UseItem = 1;
    /// <summary>
    /// 道具 倒扣
    /// </summary>
    public const int Type_UseNormal = 2;
    /// <summary>
    /// 装备
    /// </summary>
    public const int Type_EquipClip = 3;
    /// <summary>
    /// 装备插灵晶
    /// </summary>
    public const int Type_EquipSpar = 4;
    /// <summary>
    /// 英雄插灵晶
    /// </summary>
    public const int Type_HeroSpar = 5;

    public Base_item()
    {

    }
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public int career { get; set; }
    public string name { get; set; }
    public int type { get; set; }
    public int quality { get; set; }
    public string property { get; set; }
    public int maxInBag { get; set; }
    public string info { get; set; }
    public string source { get; set; }
    public string urlPic { get; set; }
    public float reviveCost { get; set; }

    bool isSetPro = false;
    LitJson.JsonData _propertyData = null;
    public LitJson.JsonData propertyData
    {
        get
        {
            if (isSetPro == false)
            {
                // Marked before parsing, so if JsonMapper throws, later reads return the
                // still-null field instead of retrying.
                isSetPro = true;
                // The literal text NULL and the empty string both yield an empty JsonData, so
                // blank rows still give callers an object rather than null.
                if (property.Equals("NULL") || property.Equals(string.Empty))
                {
                    _propertyData = new LitJson.JsonData();
                }
                else
                {
                    _propertyData = JsonMapper.ToObject(property);
                }
            }
            return _propertyData;
        }
    }
}
