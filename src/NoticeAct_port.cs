/*
 * Holds the player's notice-activity record and the list of notice-activity configs, each built
 * from JSON and announced through its callback after every load. Once the user record exists it is
 * updated in place. The list is cleared and rebuilt on each load, so callback holders keep the
 * same list instance. Destory drops both the data and the callbacks.
 */
using System;
using System.Collections.Generic;
using LitJson;
using GameType = GNet.GameType;
using Msg = GNet.Msg;

public class NoticeAct_port {

    //主角信息数据
    public Action<User_noticeAct> onValueChangedUser;
    public User_noticeAct userData;
    //后台活动公告列表配置信息
    public Action<List<Base_noticeAct>> onValueChangedList;
    public List<Base_noticeAct> listData;
    public void LoadNoticeActUser(JsonData jsonData)
    {
        if (userData != null)
        {
            userData.SetData(jsonData);
        }
        else
        {
            userData = new User_noticeAct(jsonData);
        }
        if (onValueChangedUser != null)
        {
            onValueChangedUser(userData);
        }
    }

    public void LoadNoticeActList(JsonData jsonData)
    {
        if (listData == null)
        {
            listData = new List<Base_noticeAct>();
        }
        listData.Clear();
        for (int i = 0; i < jsonData.Count; i++)
        {
            Base_noticeAct _data = new Base_noticeAct(jsonData[i]);
            listData.Add(_data);
        }
        if (onValueChangedList != null)
        {
            onValueChangedList(listData);
        }
    }

    public void Destory()
    {
        userData = null;
        onValueChangedUser = null;
        listData.Clear();
        listData = null;
        onValueChangedList = null;
    }
}
