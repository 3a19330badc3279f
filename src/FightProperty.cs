/*
 * Registers one fight-stat modifier per role type and fight type, and applies it to a fighter on
 * request. Add stores or replaces an entry, Get returns it or null, and Clear removes one entry
 * and drops an emptied role map. ClearAll destroys each entry's data before emptying both levels.
 * SetData resets the pet's FightProperty, then runs the matching modifier's Work, which writes the
 * new value into vo.userPet.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 用来处理功能对战斗的影响，通过传入类型，进行功能处理
/// </summary>
public class FightProperty : IPort
{
    /// <summary>
    ///外层角色类型区分， 内层区分战斗类型
    /// </summary>
    public Dictionary<string, Dictionary<FightStartTypeEnum, FightBasePropertyData>> dictFightData;

	public FightProperty()
	{
        dictFightData = new Dictionary<string, Dictionary<FightStartTypeEnum, FightBasePropertyData>>();
	}
    /// <summary>
    /// 清空所有数据
    /// </summary>
    public void ClearAll()
    {
        foreach (var item in dictFightData.Values)
        {
            foreach (var vv in item.Values)
            {
                vv.Destroy();
            }
            item.Clear();
        }
        dictFightData.Clear();
    }
    /// <summary>
    /// 删除单项数据
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    public void Clear(string name, FightStartTypeEnum type)
    {
        if (dictFightData.ContainsKey(name))
        {
            if (dictFightData[name].ContainsKey(type))
            {
                dictFightData[name].Remove(type);
                // Removing the last fight type also removes its role key, so a role key in the
                // outer map always has at least one entry.
                if (dictFightData[name].Count == 0)
                {
                    dictFightData.Remove(name);
                }
            }
        }
    }
    public void Add(string value, FightStartTypeEnum type, FightBasePropertyData data)
    {
        if (dictFightData.ContainsKey(value))
        {
            if (dictFightData[value].ContainsKey(type))
            {
                dictFightData[value][type] = data;
            }
            else
            {
                dictFightData[value].Add(type, data);
            }
        }
        else
        {
            dictFightData.Add(value,new Dictionary<FightStartTypeEnum, FightBasePropertyData>());

            dictFightData[value][type] = data;
        }
    }

    public FightBasePropertyData Get(string value, FightStartTypeEnum type)
    {
		FightBasePropertyData data = null;
		if (dictFightData.ContainsKey(value))
        {
            if (dictFightData[value].ContainsKey(type))
            {
                 data = dictFightData[value][type];
            }
        }
        return data;
    }

	/// <summary>
	/// 设置数据
	/// </summary>
	public void SetData(FightRoleVo vo,string roleType = "Role", FightStartTypeEnum type = FightStartTypeEnum.Common)
    {
        // FightProperty is cleared first, so a fighter with no registered modifier keeps no value
        // from an earlier fight; the return value of Work is not used.
        if (vo.userPet != null)
        {
            vo.userPet.FightProperty = null;
        }
        if (dictFightData.ContainsKey(roleType) && dictFightData[roleType].ContainsKey(type))
        {
            dictFightData[roleType][type].Work(vo);
        }
    }
    /// <summary>
    /// 析构
    /// </summary>
    public void Destroy()
    {
        ClearAll();
    }
}
