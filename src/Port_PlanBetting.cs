/*
 * Keeps the user's plan betting records in a list and a separate base table. Load merges incoming
 * records: a record whose id matches is updated in place through setData, and a new id is
 * appended. OnValueChange then fires with null as a general change signal rather than naming a
 * record. LoadBase replaces the base table wholesale, and GetUser returns the first record, or
 * null when there are none.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_PlanBetting : IPort
{
    public Action<User_planBetting> OnValueChange = null;

    /// <summary>
    /// Records stay in order of first arrival, which is why GetUser reads index 0.
    /// </summary>
    private List<User_planBetting> queue = new List<User_planBetting>();
    private List<Base_plan_betting> listBase = new List<Base_plan_betting>();
    public Port_PlanBetting()
    {
    }

    /// <summary> 加载数据.</summary>
    /// <param name="jsonData">数据.</param>
    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUser(jsonData[i]);
            }
        }
        else
        {
            AddUser(jsonData);
        }
        //数据发生改变
        if (OnValueChange != null)
        {
            // Passes null rather than the changed record, so listeners must re-read GetAll or
            // GetUser.
            OnValueChange(null);
        }
    }

    /// <summary> add user.</summary>
    /// <param name="jsonData">Json data.</param>
    private void AddUser(JsonData jsonData)
    {
        bool find = false;
        int id = (int)jsonData["id"];
        // This is a linear scan, and setting j to i ends the loop after the first match, so only
        // one record per id is updated.
        for (int i = queue.Count, j = 0; j < i; j++)
        {
            if (queue[j].id == id)
            {
                find = true;
                User_planBetting data = queue[j];
                data.setData(jsonData);
                j = i;
            }
        }

        if (!find)
        {
            queue.Add(new User_planBetting(jsonData));
        }
    }
    public void LoadBase(JsonData jsonData)
    {
        // Earlier base entries are discarded before the new ones are added.
        listBase.Clear();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                listBase.Add(new Base_plan_betting(jsonData[i]));
            }
        }
        else
        {
            listBase.Add(new Base_plan_betting(jsonData));
        }
    }

    public List<Base_plan_betting> ListBase()
    {
        return listBase;
    }

    public List<User_planBetting> GetAll()
    {
        return queue;
    }

    public User_planBetting GetUser()
    {
        if (queue == null) return null;
        if (queue.Count <= 0) return null;

        return queue[0];
    }

	public void Destroy()
	{
	}
}
