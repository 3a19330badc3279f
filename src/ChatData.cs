/*
 * Holds chat messages and the per-partner private chat cache built from LitJson data. ChatData is
 * a value record for one message. ChatUserPrivateData parses a partner's profile and message
 * history and keeps the messages sorted by chatTime. Each single-message add trims the oldest
 * message once the count reaches 20. Read state for a red-dot indicator is tracked through
 * isCheck: UpdateRead sets it to 2, after which CheckShowRed answers false without scanning.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 聊天内容
/// </summary>
public struct ChatData
{
    /// <summary>
    /// Only name, msg, type and channel are required; chatTime and jump default to 0, isread to
    /// false and uid to an empty string.
    /// </summary>
    public ChatData(string _name, string _msg, ChatMsgType _type, string _channel, int _chatTime = 0, int _jump = 0, bool _isread = false, string _uid = "")
    {
        name = _name;
        msg = _msg;
        type = _type;
        channel = _channel;
        chatTime = _chatTime;
        jump = _jump;
        isread = _isread;
        uid = _uid;
    }

    public string name
    {
        get;
        set;
    }

    public string msg
    {
        get;
        set;
    }

    public ChatMsgType type
    {
        get;
        set;
    }

    public string channel
    {
        get;
        set;
    }

    public int chatTime
    {
        get;
        set;
    }

    public int jump
    {
        get;
        set;
    }
    public bool isread
    {
        get;
        set;
    }
    public string uid
    {
        get;
        set;
    }
}
/// <summary>
/// 玩家信息
/// </summary>
public struct ChatUserData
{
    public string name;
    public string lv;
    public string vip;
    public int state;
    public int pet;
    public ChatUserData(string _name, string _lv, string _vip, int _state, int _pet)
    {
        name = _name;
        lv = _lv;
        vip = _vip;
        state = _state;
        pet = _pet;
    }

    /// <summary>
    /// Overwrites the same fields the constructor sets; since this is a struct, calling it on a
    /// copy (such as one read from a list indexer) changes only that copy.
    /// </summary>
    public void reset(string _name, string _lv, string _vip, int _state, int _pet)
    {
        name = _name;
        lv = _lv;
        vip = _vip;
        state = _state;
        pet = _pet;
    }
}
/// <summary>
/// 私聊聊天缓存类
/// </summary>
public class ChatUserPrivateData
{
    public int phase = 1; //内存获取聊天阶段
    public string name;
    public string lv;
    public string vip;
    public int state;
    public int pet;
    public string channel;
    public List<ChatData> chatData;
    //记录窗口是否打开
    public int isCheck;
    /// <summary>
    /// state is parsed from text, so a numeric string or a number both work, while pet uses a
    /// direct int cast and needs a JSON int; history is read only when "Chat" exists and is an
    /// array.
    /// </summary>
    public ChatUserPrivateData(JsonData jsonData)
    {
        name = (string)jsonData["userName"];
        lv = (string)jsonData["lv"];
        vip = (string)jsonData["vip"];
        state = int.Parse(jsonData["state"].ToString());
        pet = (int)jsonData["pet"];
        channel = (string)jsonData["channel"];
        chatData = new List<ChatData>();
        // Casting to IDictionary lets Contains test for the key before the "Chat" indexer is used.
        if (((IDictionary)jsonData).Contains("Chat") && jsonData["Chat"].IsArray) {
            for (int index = 0; index < jsonData["Chat"].Count; index++)
            {
                // A message whose type text is "0" becomes User and any other value becomes World;
                // isread goes through bool.Parse, so it must read as "true" or "false".
                chatData.Add(new ChatData(jsonData["Chat"][index]["name"].ToString(),
                jsonData["Chat"][index]["msg"].ToString(),
                (jsonData["Chat"][index]["type"].ToString() == "0") ? ChatMsgType.User : ChatMsgType.World,
                jsonData["Chat"][index]["channel"].ToString(),
                int.Parse(jsonData["Chat"][index]["time"].ToString()),
                int.Parse(jsonData["Chat"][index]["jump"].ToString()),
                bool.Parse(jsonData["Chat"][index]["isread"].ToString()),
                jsonData["Chat"][index]["uid"].ToString())
                );
            }
        }
        // Ascending order by chatTime puts the oldest message at index 0, which the single
        // RemoveAt(0) trim in UpdateData relies on; List.Sort is not stable, so equal times may
        // swap.
        chatData.Sort((x, y) =>
        {
            return x.chatTime.CompareTo(y.chatTime);
        });
    }
    //更新数据
    public void UpdateData(JsonData jsonData)
    {
        // Unlike the constructor, "Chat" here is one message object, not an array, and it is
        // appended to the existing history.
        name = (string)jsonData["userName"];
        lv = (string)jsonData["lv"];
        vip = (string)jsonData["vip"];
        state = int.Parse(jsonData["state"].ToString());
        pet = (int)jsonData["pet"];
        channel = (string)jsonData["channel"];
        chatData.Add(new ChatData(jsonData["Chat"]["name"].ToString(),
            jsonData["Chat"]["msg"].ToString(),
            (jsonData["Chat"]["type"].ToString() == "0") ? ChatMsgType.User : ChatMsgType.World,
            jsonData["Chat"]["channel"].ToString(),
            int.Parse(jsonData["Chat"]["time"].ToString()),
            int.Parse(jsonData["Chat"]["jump"].ToString()),
            bool.Parse(jsonData["Chat"]["isread"].ToString()),
            jsonData["Chat"]["uid"].ToString()));
        chatData.Sort((x, y) =>
        {
            return x.chatTime.CompareTo(y.chatTime);
        });
        // Only one message is dropped per add: with 19 stored, adding one makes 20, the oldest is
        // removed and 19 remain; a constructor-loaded history longer than 20 is not cut down here.
        if (chatData.Count >= 20)
        {
            chatData.RemoveAt(0);
        }
    }
    //更新数据udp
    public void UpdateData(string _name, string _msg, ChatMsgType _type, string _channel, int _chatTime, int _jump, string _uid)
    {
        // Messages added through this overload always start unread.
        chatData.Add(new ChatData(_name,
            _msg,
            _type,
            _channel,
            _chatTime,
            _jump,
            false,
            _uid));
        chatData.Sort((x, y) =>
        {
            return x.chatTime.CompareTo(y.chatTime);
        });
        if (chatData.Count >= 20)
        {
            chatData.RemoveAt(0);
        }
    }
    //修改聊天状态为已读
    public void UpdateRead()
    {
        // ChatData is a struct, so the indexer returns a copy; the changed copy must be written
        // back at its index or the flag is lost.
        var numMax = chatData.Count;
        for (int index = 0; index < numMax; index++)
        {
            var rerpoet = chatData[index];
            rerpoet.isread = true;
            chatData[index] = rerpoet;
        }
        // Setting 2 makes CheckShowRed return false at once, without scanning messages.
        isCheck = 2;
    }
    //检测是否显示红点
    public bool CheckShowRed()
    {
        // isCheck starts at 0, meaning unknown; the scan below caches 1 on the first unread
        // message, so later calls return true without scanning until UpdateRead sets 2.
        if (isCheck == 1) //已经记录有未读过的聊天
        {
            return true;
        }
        else if (isCheck == 2) //窗口打开过
        {
            return false;
        }
        else
        {
            var numMax = chatData.Count;
            for (int index = 0; index < numMax; index++)
            {
                var rerpoet = chatData[index];
                // Messages whose uid matches the current user's uid text are skipped, so only
                // unread messages from others turn the dot on.
                if (!rerpoet.isread && !rerpoet.uid.Equals(DataPort.user.data.uid.ToString()))
                {
                    isCheck = 1;
                    return true;
                }
            }
        }
        return false;
    }
}
