/*
 * Holds a user's sign-in state and derives counts from its status strings. SetData merges the
 * present keys, drops the cached weekStatus, daysStatus and mthStatus arrays, then rebuilds them
 * while counting signed entries into weekSignNum, daysSignNum and mthSignNum. The lookup methods
 * read those arrays by 1-based day and return a fallback outside the range.
 */
using System;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public class User_sign {
    /// <summary>  
    /// 设定用户id  
    /// </summary>  
    [PrimaryKey]  
    public int id
    {  
        get;  
        set;  
    }
    /// <summary>
    /// 用户id
    /// </summary>
    public int uid{ get; set; }
    /// <summary>
    /// 每周签到状态，{0:未签到，1:已签到}
    /// </summary>
    public string statusWeek{ get; set; }
    /// <summary>
    /// 每周签到的时间
    /// </summary>
    public int weekTime{ get; set; }
    /// <summary>
    /// 每月签到状态，{0:未签到，1:已签到}
    /// </summary>
    public string statusDays{ get; set; }
    /// <summary>
    /// 每月签到状态，{0:未签到，1:已签到}
    /// </summary>
    public string statusMonth{ get; set; }
    /// <summary>
    /// 当月签到总次数
    /// </summary>
    public int signNum{ get; set; }
    /// <summary>
    /// 累计签到状态
    /// </summary>
    public string[] addUpStatus{ get; set; }
    /// <summary>
    /// 每月补签的时间
    /// </summary>
    public int daysTime{ get; set; }

    private string[] _weekStatus;
    /// <summary>
    /// Converted from statusWeek on first read and kept until SetData clears it, so statusWeek must
    /// be set by then.
    /// </summary>
    public string[] weekStatus
    {
        get
        {
            if (_weekStatus == null)
            {
                _weekStatus = statusWeek.ToArray();
            }
            return _weekStatus;
        }
    }

    private string[] _daysStatus;
    public string[] daysStatus
    {
        get
        {
            if (_daysStatus == null)
            {
                _daysStatus = statusDays.ToArray();
            }
            return _daysStatus;
        }
    }

    private string[] _mthStatus;

    public string[] mthStatus
    {
        get
        {
            if (_mthStatus == null)
            {
                _mthStatus = statusMonth.ToArray();
            }
            return _mthStatus;
        }
    }

    public int weekSignNum;
    public int daysSignNum;
    public int mthSignNum;
    public User_sign(JsonData json){
        SetData(json);
    }

    /// <summary>
    /// statusWeek, statusDays and statusMonth must already be set, from this JSON or an earlier
    /// call, because the counting loops below read them.
    /// </summary>
    public void SetData(JsonData json)
    {
        IDictionary ti = json;
        if (ti.Contains("id"))
        {
            id = (int)json["id"];
        }
        if (ti.Contains("uid"))
        {
            // uid goes through int.Parse, so both a numeric string and a JSON number work.
            uid = int.Parse(json["uid"].ToString());
        }
        if (ti.Contains("statusWeek"))
        {
            statusWeek = (string)json["statusWeek"];
        }
        if (ti.Contains("weekTime"))
        {
            weekTime = (int)json["weekTime"];
        }
        if (ti.Contains("statusDays"))
        {
            statusDays = (string)json["statusDays"];
        }
        if (ti.Contains("statusMonth"))
        {
            statusMonth = (string)json["statusMonth"];
        }
        if (ti.Contains("signNum"))
        {
            signNum = (int)json["signNum"];
        }
        if (ti.Contains("addUpStatus"))
        {
            addUpStatus = ((string)json["addUpStatus"]).ToArray();
        }
        if (ti.Contains("daysTime"))
        {
            daysTime = (int)json["daysTime"];
        }
        // Clearing the caches before counting makes the getters rebuild from the strings just
        // read.
        _weekStatus = null;
        _daysStatus = null;
        _mthStatus = null;

        weekSignNum = 0;
        // Entries "0" and "3" are not counted, so for ["1","0","3","1"] weekSignNum becomes 2.
        // daysSignNum uses the same rule.
        for (int i = 0; i < weekStatus.Length; i++)
        {
            if (!weekStatus[i].Equals("0") && !weekStatus[i].Equals("3"))
            {
                weekSignNum++;
            }
        }

        daysSignNum = 0;
        for (int i = 0; i < daysStatus.Length; i++)
        {
            if (!daysStatus[i].Equals("0") && !daysStatus[i].Equals("3"))
            {
                daysSignNum++;
            }
        }

        // Only "0" is excluded here, so a "3" does count toward mthSignNum.
        mthSignNum = 0;
        for (int i = 0; i < mthStatus.Length; i++)
        {
            if (!mthStatus[i].Equals("0"))
            {
                mthSignNum++;
            }
        }
    }

    /// <summary>
    /// Reads _weekStatus directly, so it depends on SetData having filled it. day is 1-based;
    /// outside 1 to the array length it returns -1, and a non-numeric entry makes int.Parse throw.
    /// </summary>
    public int GetStatusWeekBuyDay(int day)
    {
        if (day > _weekStatus.Length)
        {
            return -1;
        }
        if (day < 1)
        {
            return -1;
        }
        return int.Parse(_weekStatus[day - 1]);
    }

    public int GetStatusDaysBuyDay(int day)
    {
        if (day > daysStatus.Length)
        {
            return -1;
        }
        if (day < 1)
        {
            return -1;
        }
        return int.Parse(daysStatus[day - 1]);
    }

    /// <summary>
    /// Uses the same 1-based lookup as the others, but out-of-range days return 0 instead of -1.
    /// </summary>
    public int GetStatusDaysBuyMth(int day)
    {
        if (day > mthStatus.Length)
        {
            return 0;
        }
        if (day < 1)
        {
            return 0;
        }
        return int.Parse(mthStatus[day - 1]);
    }

    /// <summary>
    /// Scans only the first mthSignNum entries. For example, ["1","3","0"] gives mthSignNum 2, so
    /// indices 0 and 1 are checked and it returns true.
    /// </summary>
    public bool GetHasBuLingBuyMth()
    {
        for (int i = 0; i < mthSignNum; i++)
        {
            if (mthStatus[i].Equals("3"))
            {
                return true;
            }
        }
        return false;
    }

}
