/*
 * Collects the items dropped during one battle in a static list that ProLoading clears. Drop
 * strings are parsed by ItemAnalysis and appended, and chest lists are appended as given.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物掉落：解析掉落串，记下战斗中掉出的物品
/// </summary>
public static class DorpGoods
{
    /// <summary>本场战斗掉出的物品</summary>
    public static List<ItemType> listDorp = new List<ItemType>();

    public static void ProLoading()
    {
        listDorp.Clear();
    }

    /// <summary>
    /// "类型:数量" 或 "类型:id:数量"，多项用逗号或 & 分开
    /// </summary>
    public static List<ItemType> ItemAnalysis(string str)
    {
        List<ItemType> list = new List<ItemType>();
        if (string.IsNullOrEmpty(str))
            return list;
        string[] items = str.Split(',', '&');
        for (int i = 0; i < items.Length; i++)
        {
            string[] parts = items[i].Split(':');
            if (parts.Length < 2)
                continue;
            ItemType item = new ItemType();
            item.type = parts[0];
            // Example: "gold:100" gives type gold, id 0 and num 100, while "equip:12:3" gives id
            // 12 and num 3. Entries without a colon are skipped, and numbers that cannot be parsed
            // become 0.
            int.TryParse(parts.Length > 2 ? parts[1] : "0", out item.id);
            int.TryParse(parts[parts.Length - 1], out item.num);
            list.Add(item);
        }
        return list;
    }

    public static void DorpGoodsInIt(string str, Vector3 position)
    {
        listDorp.AddRange(ItemAnalysis(str));
    }

    public static void DorpChest(List<ItemType> list, Vector3 position, int type)
    {
        if (list != null)
            listDorp.AddRange(list);
    }
}
