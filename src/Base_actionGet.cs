/*
 * Holds two row types whose JSON text in property is parsed lazily on first access and then
 * cached. Base_actionGet parses property into a single JsonData, while Base_activity splits it
 * into the entries under keys "1" and "0". Base_activity also reports expiry and remaining days
 * against a day count from DataPort, converts time strings to long values, and fills itself key by
 * key from a JSON object in SetData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson ;
using SimpleSQL;
public class Base_actionGet
{
    public string property ;
    private bool isSetPro ;
    private JsonData _propertyData ;
    public Base_actionGet()
    {
    }

    public JsonData propertyData
    {
        get
        {
            if(!isSetPro)
            {
                isSetPro = true ;
                // Parsing happens only on the first read; later changes to property are not picked
                // up because isSetPro stays true.
                if(property.Equals("NULL") || property.Equals(string.Empty))
                {
                    _propertyData = new JsonData() ;
                }else{
                    _propertyData = JsonMapper.ToObject(property);
                }
            }
            return _propertyData ;
        }
    }
}

public class Base_activity
{	
	/// <summary>
	/// Shared by both property getters: whichever is read first parses property once and, when it
	/// is neither empty nor "NULL", fills both cached values from keys "1" and "0".
	/// </summary>
	private bool isSetPro ;
    private JsonData _propertyDataSeven ;
    private JsonData _propertyDataOnce ;

    public Base_activity()
    {
    }
	/// <summary>
	/// 活动编号
	/// </summary>
	
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 排列顺序
	/// </summary>
	
	public int sort { get; set; }
	/// <summary>
	/// 1:充值活动2:行动礼包3:金币礼包4:战斗力礼包5:翻牌活动
	/// </summary>
	
	public int group { get; set; }
	/// <summary>
	/// 活动简称（右侧图片查询）
	/// </summary>
	
	public string name { get; set; }
	
	public string entrance { get; set; }
	
	public string time_show { get; set; }
	
    public string time_s { get; set; }
	
	public string time_e { get; set; }
	/// <summary>
	/// 活动显示截止 时间
	/// </summary>
	
	public string time_close { get; set; }
	
	public string is_activity_sum { get; set; }
	
	public int sum_start { get; set; }
	
	public int openType { get; set; }

	public int days { get; set; }

    /// <summary>
    /// 活动参数
    /// </summary>
    public string property { get; set; }


    public bool IsEnd
    {
        get 
        {
            // openType 0 measures against DataPort.openServerTime, and any other value against the
            // user's CreateDay. The activity counts as ended once that count exceeds days, e.g.
            // days 7 ends at count 8.
            if(openType==0)
            {
                return DataPort.openServerTime>days;
            }
            return DataPort.user.data.CreateDay>days ;
        }
    }
    public int HowDay
    {
        get
        {
            int day=-1;
            if (openType == 0)
            {
                // Days left, e.g. days 7 and count 5 gives 2; the result goes negative after the
                // end.
                return day = days - DataPort.openServerTime;
            }
            return day = days - DataPort.user.data.CreateDay; 
        }
    }

    public JsonData propertyDataSeven
    {
        get
        {
            if (!isSetPro)
            {
                isSetPro = true;
                if (property.Equals("NULL") || property.Equals(string.Empty))
                {
                    _propertyDataSeven = new JsonData();
                }
                else
                {
                    JsonData data = JsonMapper.ToObject(property);
                    _propertyDataSeven = data["1"];
                    _propertyDataOnce = data["0"];
                }
            }
            return _propertyDataSeven;
        }
    }

    public JsonData propertyDataOnce
    {
        get
        {
            if (!isSetPro)
            {
                isSetPro = true;
                if (property.Equals("NULL") || property.Equals(string.Empty))
                {
                    _propertyDataOnce = new JsonData();
                }
                else
                {
                    JsonData data = JsonMapper.ToObject(property);
                    _propertyDataSeven = data["1"];
                    _propertyDataOnce = data["0"];
                }
            }
            return _propertyDataOnce;
        }
    }

    public long changeTimer(string timer)
    {
        // timer must match yyyy-MM-dd HH:mm:ss, apart from extra white space, or ParseExact throws
        // FormatException. The number returned is whatever Func.ConvertDateTime2Long makes of that
        // DateTime.
        DateTime dt = DateTime.ParseExact(timer, "yyyy-MM-dd HH:mm:ss", null, DateTimeStyles.AllowWhiteSpaces);
        long dl = Func.ConvertDateTime2Long(dt);
        return dl;
    }

    public void SetData(JsonData data)
    {
        // JsonData implements IDictionary, so Contains tests for a key, and absent keys keep the
        // current value. The int and bool casts throw if the JSON value holds another type.
        IDictionary temp = data;
        if (temp.Contains("id"))
        {
            id = (int)data["id"];
        }
        if (temp.Contains("sort"))
        {
            sort = (int)data["sort"];
        }
        if (temp.Contains("group"))
        {
            group = (int)data["group"];
        }
        if (temp.Contains("name"))
        {
            name = data["name"].ToString();
        }
        if (temp.Contains("entrance"))
        {
            entrance = data["entrance"].ToString();
        }
        // The time fields are also skipped when the JSON value is null.
        if (temp.Contains("time_show")&&data["time_show"]!=null)
        {
            time_show = data["time_show"].ToString();
        }
        if (temp.Contains("time_s") && data["time_s"] != null)
        {
            time_s = data["time_s"].ToString();
        }
        if (temp.Contains("time_e") && data["time_e"] != null)
        {
            time_e = data["time_e"].ToString();
        }
        if (temp.Contains("time_close")&& data["time_close"] != null)
        {
            time_close = data["time_close"].ToString();
        }
        if (temp.Contains("is_activity_sum"))
        {
            is_activity_sum = data["is_activity_sum"].ToString();
        }
        if (temp.Contains("sum_start"))
        {
            sum_start = (int)data["sum_start"];
        }
        if (temp.Contains("days"))
        {
            days = (int)data["days"];
        }
        if (temp.Contains("property"))
        {
            property = data["property"].ToString();
        }
        if (temp.Contains("openType"))
        {
            // openType arrives as a JSON boolean and is stored as 1 for true or 0 for false, which
            // chooses the day count used by IsEnd and HowDay.
            openType = (bool)data["openType"] ? 1 : 0;
        }
    }
}
