/*
 * Joins conditions with logical AND. The constructor drops null entries, and IsSatisfied stops at
 * the first unsatisfied one. With no conditions left it is satisfied, because All over an empty
 * list returns true.
 */
using System.Collections.Generic;
using System.Linq;

namespace HyperCasual.Conditions
{
    public class AllCondition : Condition
    {
        private List<Condition> conditions = new List<Condition>();

        public AllCondition(params Condition[] conditions)
        {
            this.conditions = new List<Condition>(conditions).Where(c => c != null).ToList();
        }

        public override bool IsSatisfied()
        {
            return conditions.All(c => c.IsSatisfied());
        }

        public override string ToString()
        {
            var ss = new List<string>();
            foreach (var c in conditions)
            {
                ss.Add(c.ToString());
            }
            // Example: two children a and b print as [AllCondition(a,b)].
            return $"[{nameof(AllCondition)}({string.Join(",", ss.ToArray())})]";
        }
    }
}
