/*
 * Holds the player's sign-in records received as JSON, and answers whether sign-in purchases are
 * still open today. Load passes each record to AddUserData. AddUserData keeps the records in a
 * list, uses a dictionary to find a record's list position by id, and raises onValueChanged after
 * every record. The static sign table is read from the local database on first access and cached.
 * The filtered lists and both availability checks work from that cached table. The checks compare
 * a stored yyyyMMdd integer with today's date, which is built from the server timestamp.
 */
using System;
using System.Collections.Generic;
using LitJson;
using FluorineFx;
using SimpleSQL;

public class Port_sign
{
    public static bool isLand = true;
    
    /// <summary>
    /// 更新事件
    /// </summary>
    public Action<User_sign> onValueChanged;
    /// <summary>
    /// Maps a record id to its position in queue. Positions are only ever appended, never removed,
    /// so each stored index stays valid.
    /// </summary>
    Dictionary<int, int> keys = new Dictionary<int, int>();
    private List<User_sign> queue = new List<User_sign>();
    private List<Base_sign> _baseSign;

    public Port_sign()
    {

    }


    ~Port_sign()
    {
        onValueChanged = null;
    }

    public void Load(JsonData jsonData)
    {
        //这里是一个标准数组
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserData(jsonData[i]);
            }
        }
        else
        {
            AddUserData(jsonData);
        }
    }

    private void AddUserData(JsonData jsonData)
    {
        int id = (int)jsonData["id"];
        // A known id is updated in place, so its list position does not change. A new id is given
        // the current Count as its index before the Add. For example, the third distinct id gets
        // index 2.
        if (keys.ContainsKey(id))
        {
            User_sign us = queue[keys[id]];
            us.SetData(jsonData);
        }
        else
        {
            keys.Add(id,queue.Count);
            queue.Add(new User_sign(jsonData));
        }
        // Listeners are passed null rather than the changed record, so they have to read the data
        // back themselves.
        if (onValueChanged != null)
            onValueChanged(null);
    }

    public List<User_sign> GetDataAll()
    {
        // Returns the live list, not a copy.
        return queue;
    }

    public User_sign data
    {
        get
        {
            // The first loaded record, or null when nothing has been loaded yet.
            if (queue.Count>0)
                return queue[0];
            return null;
        }
    }

    /// <summary>
    /// 获取月卡列表
    /// </summary>
    public List<Base_sign> BaseSignMthBox
    {
        get { return BaseListBuyType(3); }
    }

    public List<Base_sign> BaseSignList
    {
        get
        {
            if (_baseSign == null)
            {
                // The where clause "1 ORDER BY day" selects every row sorted by day. The result is
                // cached and never reset in this class.
                _baseSign =
                Singleton.Instance.DBH.SelectDB<Base_sign>("base_sign", "1 ORDER BY day", "");
            }
            return _baseSign;
        }
    }

    public List<Base_sign> BaseListBuyType(int type)
    {
        return BaseSignList.FindAll(p => p.type == type);
    }

    public User_sign GetSection(int section)
    {
        // Treats section as a record id. Dictionary indexing throws KeyNotFoundException when that
        // id was never loaded.
        return queue[keys[section]];
    }

    public bool HasSignBuyMth()
    {
        // If any one of these gates is closed, the method reports false without looking at dates.
        if (TeachStepManage.IsTeach())
        {
            return false;
        }
        if (!DataPort.activity.inSignActivity)
        {
            return false;
        }
        if(!OpenFunc.IsOpen(BtnFuncCellType.y运营计划))
        {
            return false;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.h活动总按钮))
        {
            return false;
        }
        int daysTime = data.daysTime; // 上次领取月卡的日期值(yyyyMMdd)
        DateTime signDay;
        signDay = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
        // Month 3 and day 5 become "03" and "05". After the year is prepended, the result is an
        // eight-digit integer whose numeric order matches date order.
        string mon = signDay.Month.ToString().Length == 1 ? "0" + signDay.Month : signDay.Month.ToString();
        string day = signDay.Day.ToString().Length == 1 ? "0" + signDay.Day : signDay.Day.ToString();
        int toDayTime = int.Parse(signDay.Year.ToString() + mon + day);//当天的日期值(yyyyMMdd)
        // The purchase counts as taken when the stored date is today or later. The method returns
        // true only when it is earlier.
        bool isSigned = daysTime >= toDayTime;
        if (!isSigned)
            return true;
        return false;
    }

    /// <summary>
    /// 根据类型判断是否有特殊消费物品购买
    /// </summary>
    /// <param name="type">0开服签到 1每日特价</param>
    /// <returns></returns>
    public bool HasSignBuyServerOrDay(int type)
    {
        if (TeachStepManage.IsTeach())
        {
            return false;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.t特惠))
        {
            return false;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.h活动总按钮))
        {
            return false;
        }
        // Type 0 also requires the opening sign-in activity to exist and not be ended.
        if (type == 0)
        {
            Base_activity activ = DataPort.activity.baseActivList.Find(p => p.id == (int)ActiveType.开服签到);
            if (activ == null || activ.IsEnd)
                return false;
        }
        List<Base_sign> serverSigns = BaseListBuyType(type);
        foreach (Base_sign item in serverSigns)
        {
            int serverDaySign = item.day;
            // Type 0 rows read the week fields of the first record; every other type reads the day
            // fields.
            bool isWeek = item.type == 0 ? true : false;
            string[] prizeArr = item.prize.ToArray(',');
            string[] serverSignStatus = isWeek ? DataPort.sign.GetDataAll()[0].weekStatus : DataPort.sign.GetDataAll()[0].daysStatus;//签到状态
            int daysTime = isWeek ? DataPort.sign.GetDataAll()[0].weekTime : DataPort.sign.GetDataAll()[0].daysTime;
            int daysSignNum = isWeek ? DataPort.sign.GetDataAll()[0].weekSignNum : DataPort.sign.GetDataAll()[0].daysSignNum;
            // day is 1-based, so day 1 reads element 0 of the status array.
            string sign = serverSignStatus[serverDaySign - 1];
            int signStatus = int.Parse(sign);
            if (signStatus == 0)
            {

                DateTime signDay;
                signDay = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
                string mon = signDay.Month.ToString().Length == 1 ? "0" + signDay.Month : signDay.Month.ToString();
                string day = signDay.Day.ToString().Length == 1 ? "0" + signDay.Day : signDay.Day.ToString();
                int toDayTime = int.Parse(signDay.Year.ToString() + mon + day);//当天的日期值(yyyyMMdd)
                // Here "isSigned" is true when the last claim came before today, which is the
                // opposite sense of the same name in HasSignBuyMth.
                bool isSigned = daysTime < toDayTime;
                if (isSigned)
                    if (daysSignNum + 1 == serverDaySign && signStatus == 0 && daysSignNum < 7)
                        return true;

            }
            else if (signStatus == 3)
            {
                // Status 3 makes the method report true at once, whatever the date.
                return true;
            }
        }
        return false;
    }
//-1 表示没有该字段的物品
    public int IsHaveItem(int type, string award)//是都拥有该道具
    {
        List<Base_sign> serverSigns = BaseListBuyType(type);
        for (int i = 0, _i = serverSigns.Count; i < _i; i++)
        {
            if (serverSigns[i].prize.Contains(award))
            {
                return i;
            }
        }
        return -1;
    }
}
