/*
 * Picks a random element of an array or list. A null or empty collection gives default(T).
 */
using System.Collections.Generic;

namespace Util
{
    /// <summary>
    /// 随机取一个元素
    /// </summary>
    public class Random
    {
        public static T GetRandom<T>(T[] array)
        {
            if (array == null || array.Length == 0)
                return default(T);
            // The int overload of Range excludes its max, so the index stays below array.Length.
            return array[UnityEngine.Random.Range(0, array.Length)];
        }

        public static T GetRandom<T>(List<T> list)
        {
            if (list == null || list.Count == 0)
                return default(T);
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
