/*
 * Keeps the player's titles. setData accepts a single JSON record or an array, parses each into a
 * User_title and stores it by tid, skipping records without a base_title row. Records with isGet 0
 * and status 1 are also handed to DataPort.titleRecevie. UserSpecialTitle finds the title matching
 * the user's tid. Destroy clears the list, and the property recreates it empty on the next access.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class User_title
{
    public int uid { get; set; }
    public int timeType { get; set; }
    public int progress { get; set; }
    public int id { get; set; }//玩家ID
    public int tid { get; set; }//称号表ID
    public int status { get; set; }//1领取获得(有时效)2已获得(永久有效)3时效已过
    /// <summary>
    /// Read from the "ET" key; TitleMessageCellVo copies it only for type-1 titles with status 1.
    /// </summary>
    public int endTime { get; set; }
    public int isGet { get; set; }
    private Base_title bt;

    public void setData(JsonData data)
    {

        if (data.Contains("uid"))
        {
            uid = (int)data["uid"];

        }

        if (data.Contains("timeType"))
        {
            timeType = (int)data["timeType"];

        }

        if (data.Contains("progress"))
        {
            progress = (int)data["progress"];

        }

        if (data.Contains("id"))
        {
            id = (int)data["id"];

        }

        if (data.Contains("tid"))
        {
            tid = (int)data["tid"];

        }

        if (data.Contains("status"))
        {
            status = (int)data["status"];

        }

        if (data.Contains("ET"))
        {
            endTime = (int)data["ET"];

        }

        if (data.Contains("isGet"))
        {
            isGet = (int)data["isGet"];
        }
    }


    /// <summary>
    /// The row is cached after the first successful lookup by tid.
    /// </summary>
    public Base_title baseTitle
    {
        get
        {
            if (bt == null)
            {
                bt = Singleton.Instance.DBH.SelectFirstDB<Base_title>("base_title", "id=" + tid);
            }
            return bt;
        }
        set
        {
            // Any assignment, whatever the value, only drops the cache, so the next read queries
            // base_title again with the current tid.
            bt = null;
        }
    }
}

public class User_title_Manager
{

    /// <summary>
    /// Lazily created by ListUserTitleData, which means it is never null when read through the
    /// property.
    /// </summary>
    private List<User_title> listUserTitleData;
    
    public List<User_title> ListUserTitleData
    {
        get
        {
            if (listUserTitleData == null)
            {
                listUserTitleData = new List<User_title>();
            }
            return listUserTitleData;
        }
    }

    public User_title_Manager()
    {
    }

    public User_title_Manager(JsonData jd)
    {
        setData(jd);
    }

    public void setData(JsonData jd)
    {
        // A single object is treated as one record, so both the initial list and single updates
        // use this path.
        if (jd.IsArray)
        {
            for (int i = 0; i < jd.Count; i++)
            {
                setOneData(jd[i]);
            }
        }
        else
        {
            setOneData(jd);
        }


    }

    /// <summary>
    /// A duplicate tid replaces the existing entry in place and keeps the list order; a new tid is
    /// appended. With tids 3 and 7 stored, an incoming 7 replaces slot 1.
    /// </summary>
    private void setOneData(JsonData jd)
    {
        User_title utd = new User_title();

        utd.setData(jd);
        // This read runs the base_title lookup and caches the row on the record.
        if (utd.baseTitle == null)
        {
            //没有对应的基础数据
            return;
        }
        int index = ListUserTitleData.FindIndex(d => d.tid == utd.tid);
        if (index != -1)
        {
            ListUserTitleData[index] = utd;
        }
        else
        {
            ListUserTitleData.Add(utd);
        }

        // This happens each time such a record is parsed, including when it replaces an existing
        // tid.
        if(utd.isGet == 0 && utd.status == 1)
        {
            DataPort.titleRecevie.Add(utd);
        }
    }

    public void TimeUpdate()
    {
	
    }

    /// <summary>
    /// 玩家称号
    /// </summary>
    public User_title UserSpecialTitle
    {
        get
        {
            int specialID = DataPort.user.GetUser().tid;
            // A user tid of 0 means no title, so null is returned without a search.
            if (specialID == 0)
            {
                return null;
            }
            // Reads through the property, so no title is returned if no title data was ever loaded.
            return ListUserTitleData.Find(d => d.tid == specialID);
        }
    }
    /// <summary>
    /// The list is cleared before the field is dropped, so anyone holding the old list reference
    /// also sees it empty.
    /// </summary>
    public void Destroy()
    {
        if (listUserTitleData != null)
        {
            listUserTitleData.Clear();
        }
        listUserTitleData = null;
    }
}
