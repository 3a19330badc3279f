/*
 * Holds Manito data: a static, lazily loaded copy of the base_guild_manito table queried by type,
 * plus the current player's record and the ranked player list. The record and the list are each
 * filled from socket JSON and announced through their change callbacks.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

public class Manito_port:MonoBehaviour
{
    public static List<Base_guild_manito> baseData;
    //当前玩家
    public Action<User_guild_manito> onValueChanged;
    public User_guild_manito userData;
    //玩家列表
    public Action<List<User_guild_manito>> onValueChangedList;
    public List<User_guild_manito> listData;

    /// <summary>
    /// Returns the value of the first row whose type matches, or an empty string when none does.
    /// The table is loaded on the first call and kept in the static field.
    /// </summary>
    public static string getBaseDataFirst(string type)
    {
        string str = string.Empty;
        if (baseData == null)
        {
            baseData = Singleton.Instance.DBH.SelectDB<Base_guild_manito>("base_guild_manito"); 
        }
        for (int i = 0; i < baseData.Count; i++)
        {
            if (baseData[i].type==type)
            {
                str = baseData[i].value;
                break;
            }
        }
        return str;
    }

    #region "Socket Load"

    public void LoadManitoUser(JsonData jsonData)
    {
        // An existing record is refreshed through SetData instead of being replaced.
        if (userData != null)
            userData.SetData(jsonData);
        else
            userData = new User_guild_manito(jsonData);

        if (onValueChanged != null)
            onValueChanged(userData);
    }

    public void LoadManitoList(JsonData jsonData)
    {
        if (listData == null)
            listData = new List<User_guild_manito>();
        
        // The same list instance is cleared and refilled in JSON order; Manito_controller uses
        // each index as the slot and rank for that player.
        listData.Clear();
        for (int i = 0; i < jsonData.Count; i++)
        {
            User_guild_manito data = new User_guild_manito();
            data.SetData(jsonData[i]);
            listData.Add(data);
        }

        if (onValueChangedList != null)
            onValueChangedList(listData);
    }
    #endregion
    
    public void Destory()
    {
        userData = null;
        onValueChanged = null;
        listData.Clear();
        listData = null;
        onValueChangedList = null;

    }
}
