/*
 * Names the score band a score falls in, from sorted upper bounds: with 10,20,30 a score of 15
 * gives "~20" and 35 gives "30~".
 */
using System.Collections.Generic;

namespace HyperCasual
{
    public static class ScoreGroupExtensions
    {
        public static string GetGroupName(this List<int> groups, int score)
        {
            foreach (var bound in groups)
            {
                if (score <= bound) return "~" + bound;
            }
            return groups.Count == 0 ? string.Empty : groups[groups.Count - 1] + "~";
        }
    }
}
