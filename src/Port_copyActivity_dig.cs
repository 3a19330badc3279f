/*
 * Holds one treasure-dig record, updating it in place when it exists and creating it otherwise,
 * then passes it to onValueChanged.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// 挖宝
/// </summary>
public class Port_copyActivity_dig
{
    public Action<User_copyActivity_dig> onValueChanged;
    
    public User_copyActivity_dig userVo;

    public void Load(JsonData jsonData)
    {
        if(userVo != null)
			userVo.setData(jsonData);
		else
			userVo = new User_copyActivity_dig(jsonData);

        if (onValueChanged != null)
            onValueChanged(userVo);
    }

    /// <summary>
    /// Drops the record and the callback; a later Load creates a new record.
    /// </summary>
    public void Destory()
    {
        userVo = null;
        this.onValueChanged = null;
    }
}
