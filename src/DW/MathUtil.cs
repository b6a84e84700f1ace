/*
 * Random helpers built on UnityEngine.Random: an inclusive integer range, a weighted pick, and
 * drawing strings out of a list. randomExchange draws one string with randomRemove and then puts
 * the current string back into the list. BELMEZA.MathUtil inherits all of them unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DW
{
    /// <summary>
    /// 随机工具
    /// </summary>
    public class MathUtil
    {
        /// <summary>
        /// min 到 max 之间的随机整数（包含 max）
        /// </summary>
        public static int GetRandomInt(int min, int max)
        {
            // The int form of Random.Range leaves out its upper bound, so max + 1 makes max
            // reachable: GetRandomInt(1, 3) returns 1, 2 or 3.
            return Random.Range(min, max + 1);
        }

        /// <summary>
        /// 按权重从 values 中取一个值
        /// </summary>
        public static int randomArrayByValue(List<int> values, List<int> weights)
        {
            int total = 0;
            for (int i = 0; i < weights.Count; i++)
            {
                total += weights[i];
            }
            // num falls in [0, total) and the walk subtracts each weight until num is below one.
            // With weights 2,3 and num 4: 4 is not below 2, so num becomes 2; 2 is below 3, so
            // values[1] is returned.
            int num = Random.Range(0, total);
            for (int i = 0; i < weights.Count; i++)
            {
                if (num < weights[i])
                {
                    return values[i];
                }
                num -= weights[i];
            }
            // Reached only when no weight ever exceeded the remainder, for example when every
            // weight is zero.
            return values[values.Count - 1];
        }

        /// <summary>
        /// 从列表中随机取出一个（并移除）
        /// </summary>
        public static string randomRemove(List<string> list)
        {
            // An empty list has no index to pick, so list[index] throws.
            int index = Random.Range(0, list.Count);
            string value = list[index];
            list.RemoveAt(index);
            return value;
        }

        /// <summary>
        /// 放回当前的，再随机取出另一个
        /// </summary>
        public static string randomExchange(List<string> list, string current)
        {
            // The draw happens before current is added, so current cannot come straight back.
            string value = randomRemove(list);
            list.Add(current);
            return value;
        }
    }
}

namespace BELMEZA
{
    /// <summary>
    /// 与 DW.MathUtil 同一个随机工具
    /// </summary>
    public class MathUtil : DW.MathUtil
    {
    }
}
