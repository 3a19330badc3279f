/*
 * Holds a user's betting state for a plan, built from a LitJson object through setData, which
 * copies only the keys present and leaves the rest untouched. Integers are parsed from their text
 * form, and award and area are converted from strings into arrays.
 */
using System;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class User_planBetting 
{
    public User_planBetting()
    {
    }

    [PrimaryKey]
    public int id { get; set; }

    public int uid { get; set; }

    public int pid { get; set; }

    //中奖信息
    public string[] award { get; set; }

    //投注数
    public string[] area { get; set; }

    //投注开放的剩余次数
    public int rounds { get; set; }

    public int free { get; set; }


    public int num { get; set; }
    /// <summary>
    /// Calling it again with a subset of keys updates just those fields. A non-numeric value under
    /// an integer key makes int.Parse throw.
    /// </summary>
    public void setData(JsonData json)
    {
       

        if (((IDictionary)json).Contains("id"))
        {
            id = int.Parse(json["id"].ToString());
        }
        if (((IDictionary)json).Contains("uid"))
        {
            uid = int.Parse(json["uid"].ToString());
        }
        if (((IDictionary)json).Contains("pid"))
        {
            pid = int.Parse(json["pid"].ToString());
        }
        if (((IDictionary)json).Contains("award"))
        {
            award = json["award"].ToString().ToArray();
        }
        if (((IDictionary)json).Contains("rounds"))
        {
            rounds = int.Parse(json["rounds"].ToString());
        }
        if (((IDictionary)json).Contains("area"))
        {
            area = json["area"].ToString().ToArray();
        }
        if (((IDictionary)json).Contains("free"))
        {
            free = int.Parse(json["free"].ToString());
        }
        if (((IDictionary)json).Contains("num"))
        {
            num = int.Parse(json["num"].ToString());
        }

    }

    public User_planBetting(JsonData json)
    {
        setData(json);
    }


    /// <summary>
    /// Gives the number of entries in area, with a null area counted as 0; for example, three
    /// elements give 3.
    /// </summary>
    public int areaOld
    {

        get { if (area == null) return 0; else return area.Length; }
    }
}
