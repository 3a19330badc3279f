/*
 * Picks a random index from a list of probability weights.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData
{

    /// <summary>
    /// 返回物品id位置
    /// </summary>
    public static int GetIdWeight(List<float> list)
    {
        // Weights are scaled by 10000 and truncated, then summed cumulatively: [0.2, 0.5, 0.3]
        // becomes [2000, 7000, 10000]. An empty list throws at the sum lookup.
        List<int> weightArray = new List<int>();
        int weight = 0;
        ;
        for (int i = 0; i < list.Count; i++)
        {
            weight += (int)(list[i]*10000);
            weightArray.Add(weight);
        }

        //权重总数
        int sumWeight = weightArray[weightArray.Count - 1];

        //拿随机数
        int randomNum = Random.Range(0, sumWeight);

        //计算随机数落在哪个数据区块
        int i2 = 0;
        for (; i2 < weightArray.Count; i2++)
        {
            // Random.Range(0, 10000) never returns 10000. The <= test sends 0–2000 to index 0,
            // 2001–7000 to index 1, and the rest to index 2.
            if (randomNum <= weightArray[i2])
            {
                break;
            }
        }

        //返回随机到是哪个数据
        return i2;
    }
}
