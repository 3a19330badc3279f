/*
 * Stores the egg feature's user record, its base rows and the user's items, all filled from
 * LitJson data. SetBaseData rebuilds the base list and then rebuilds costDic from the cost1
 * strings of rows whose type is 2 or 3. SetUserEggItem keeps one item per eid and updates it in
 * place when the eid repeats.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class EggGameData
{
    public int pid;

    public User_plan_egg userData;

    public List<Base_plan_egg> listBaseData = new List<Base_plan_egg>();

    public Dictionary<int, int> costDic = new Dictionary<int, int>();

    public Dictionary<int, User_plan_egg_item> listUserItem = new Dictionary<int, User_plan_egg_item>();

    public List<Base_plan_egg> ListBaseData
    {
        get
        {
            return listBaseData;
        }
    }

    public void SetUserData(JsonData data)
    {
        if (userData == null)
        {
            userData = new User_plan_egg();
        }
        userData.SetData(data);
    }

    public void SetBaseData(JsonData data)
    {
        if (null == listBaseData)
        {
            listBaseData = new List<Base_plan_egg>();
        }
        listBaseData.Clear();

        for (int i = 0; i < data.Count; i++)
        {
            Base_plan_egg data2 = new Base_plan_egg(data[i]);
            listBaseData.Add(data2);
        }

        List<Base_plan_egg> dataList = listBaseData.FindAll((Base_plan_egg d) =>
        {
            return d.type == 2 || d.type == 3;
        });
        // costDic is cleared only here, so it follows the latest base data; an index that appears
        // twice across type 2 and 3 rows makes Dictionary.Add throw.
        costDic.Clear();
        foreach (var item in dataList)
        {
            HandlerCostDic(item.cost1);
        }

    }

    private void HandlerCostDic(string data)
    {
        string[] cost = StringExtensions.ToArray(data,',',true,true);
        for (int i = 0; i < cost.Length; i++)
        {
            // Each entry has the form a_index:count; for a_5:10 the key is 5 and the value is 10,
            // and the text before the underscore is not used.
            string[] itemCost = cost[i].Split(':');
            int count = int.Parse(itemCost[1]);
            int index = int.Parse(itemCost[0].Split('_')[1]);
            costDic.Add(index, count);
        }
    }

    public void SetUserEggItem(JsonData jd)
    {
        int index = (int)jd["eid"];
        // The eid decides whether a new item is created or an existing one is overwritten.
        if (!listUserItem.ContainsKey(index))
        {
            User_plan_egg_item uopei = new User_plan_egg_item(jd);
            listUserItem.Add(index, uopei);
        }
        else
        {
            listUserItem[index].SetData(jd);
        }
    }

    public void Destroy()
    {
        userData = null;
        if (null != listBaseData)
        {
            listBaseData.Clear();
        }
        // SetBaseData recreates the list when it is null, so base data can be loaded again after
        // Destroy.
        listBaseData = null;
    }
  

}
