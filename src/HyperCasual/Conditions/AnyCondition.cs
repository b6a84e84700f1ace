/*
 * Joins conditions with logical OR. The constructor drops null entries, and IsSatisfied stops at
 * the first satisfied one. With no conditions left it is never satisfied, because Any over an
 * empty list returns false.
 */
using System.Collections.Generic;
using System.Linq;

namespace HyperCasual.Conditions
{
    public class AnyCondition : Condition
    {
        private List<Condition> conditions = new List<Condition>();

        public AnyCondition(params Condition[] conditions)
        {
            this.conditions = new List<Condition>(conditions).Where(c => c != null).ToList();
        }

        public override bool IsSatisfied()
        {
            return conditions.Any(c => c.IsSatisfied());
        }

        public override string ToString()
        {
            var ss = new List<string>();
            foreach (var c in conditions)
            {
                ss.Add(c.ToString());
            }
            // Example: two children a and b print as [AnyCondition(a,b)].
            return $"[{nameof(AnyCondition)}({string.Join(",", ss.ToArray())})]";
        }
    }
}
