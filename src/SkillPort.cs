/*
 * Holds the player's skills from server JSON in the order they arrived. Load sends each element to
 * AddUserSkill. AddUserSkill searches by skillid, updates a matching record in place or appends a
 * new one, and in both cases notifies listeners with the affected record.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using FluorineFx;
using SimpleSQL;


public class SkillPort
{
    public event Action<User_skill> onValueChanged;

    public List<User_skill> queueNotSort = new List<User_skill>(); //非排序转职技能数据

    public SkillPort()
    {

    }

    ~SkillPort()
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
                AddUserSkill(jsonData[i]);
            }

        }
        else
        {
            AddUserSkill(jsonData);
        }
    }

    void AddUserSkill(JsonData jsonData)
    {
        int skillid = (int)jsonData["skillid"];
        bool have = false;
        // A linear scan, so each record costs time in proportion to the number already stored. The
        // first match stops the search.
        for (int i = 0; i < queueNotSort.Count; i++)
        {
            if (queueNotSort[i].skillid == skillid)
            {
                User_skill user_skill = queueNotSort[i];
                user_skill.SetData(jsonData);
                if (onValueChanged != null)
                    onValueChanged(user_skill);

                have = true;
                break;
            }
        }

        
        if (!have)
        {
            User_skill user_skill = new User_skill(jsonData);
            queueNotSort.Add(user_skill);
            if (onValueChanged != null)
                onValueChanged(user_skill);
        }
    }


    /// <summary>
    /// 获取装备中的技能
    /// </summary>
    public List<User_skill> GetEquipSkills()
    {
        // Only equip equal to 1 counts as equipped, and the result is a new list.
        return queueNotSort.FindAll(s => s.equip == 1);
    }


    /// <summary>
    /// 用于技能列表界面显示
    /// </summary>
    public List<User_skill> GetAllUserSkills()
    {
        // Returns the stored list itself, so any change a caller makes to it also changes the data
        // here.
        return queueNotSort;
    }
}
