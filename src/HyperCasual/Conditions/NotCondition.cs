/*
 * Inverts one inner condition. A null inner condition is replaced by SatisfiedCondition, so
 * Not(null) is never satisfied. ToString wraps the inner text, as in
 * [NotCondition[ProbabilityCondition0.5]].
 */
namespace HyperCasual.Conditions
{
    public class NotCondition : Condition
    {
        private Condition condition;

        public NotCondition(Condition condition)
        {
            if (condition == null)
            {
                condition = new SatisfiedCondition();
            }
            this.condition = condition;
        }

        public override bool IsSatisfied()
        {
            return !condition.IsSatisfied();
        }

        public override string ToString()
        {
            return $"[{nameof(NotCondition)}{condition.ToString()}]";
        }
    }
}
