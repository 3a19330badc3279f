/*
 * Holds one title entry for display, combining static fields from a Base_title with the player's
 * state from a User_title. setBaseDataFromBaseTitle has to run before setData, because setData
 * reads type to decide whether to copy the end time. isComplete compares count with the required
 * amount. getProMessage formats the title's properties from bt.
 */
using UnityEngine;

/// <summary>
///description：称号信息Item数据结构
/// </summary>

public class TitleMessageCellVo
{
    public int type;
    public int id;
    public string name;
    public string conditionInfo;
    public string proInfo;
    public string icon;
    public bool isEquip;
    public int status; //1-进行中 2-已获得 3-失效
    public int count;
    public int totalCount;
    public int num;//需求次数 用于叠加类型
    public int genre; //成就进度类型
    public int sort;//成就排序中的次级排序
    public int order;//排序规则
    public int timeEnd;
    public Base_title bt;
    public int isOpen;
    private Property prop;

    public TitleMessageCellVo()
    {

    }

    /// <summary>
    /// 设置基础称号数据
    /// </summary>
    /// <param name="value"></param>
    public void setBaseDataFromBaseTitle(Base_title value)
    {
        bt = value;
        id = bt.id;
        name = bt.name;
        genre = bt.genre;
        type = bt.type;
        conditionInfo = bt.info;
        proInfo = bt.property;
        totalCount = bt.condition;
        num = bt.num;
        sort = bt.sort;
        icon = bt.urlPic;
        order = bt.orderfunc;
    }

    /// <summary>
    /// 设置玩家称号数据
    /// </summary>
    /// <param name="ut"></param>
    public void setData(User_title ut)
    {
        // Only type-1 titles with status 1 take an end time; for any other title, timeEnd keeps
        // whatever value it already had.
        if (type == 1 && ut.status == 1)
            timeEnd = ut.endTime;
        
        status = ut.status;
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    public bool isComplete()
    {
        // The target is num when num is above 1, otherwise totalCount. With num 3, totalCount 10
        // and count 3 this gives true; with num 1, totalCount 10 and count 3 it gives false.
        return count >= (num > 1 ? num : totalCount);
    }

    /// <summary>
    /// 释放数据
    /// </summary>
    public void remove()
    {
        bt = null;
        prop = null;
    }

    public string getProMessage()
    {
        // The Property is built from bt on first use and reused until remove() clears both bt and
        // prop.
        if(prop == null)
           prop = new Property(bt);
        return prop.ToStringArray(":+").ToString(" ");
    }
}
