/*
 * Base for conditions that compare a game count with the fixed count threshold. Each subclass
 * supplies the measured count in IsSatisfied and passes it, with compare and count, to
 * Calculator.Calculate.
 */
namespace HyperCasual.Conditions
{
    public abstract class CountCondition: Condition
    {
        protected int count;
        protected Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo;

        public CountCondition(int count, Calculator.CompareOperation compare)
        {
            this.count = count;
            this.compare = compare;
        }

        /// <summary>
        /// Format example: [CountCondition&gt;=10]
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // nameof yields the base name, so every subclass prints the same CountCondition prefix
            // and only the mark and count differ.
            return $"[{nameof(CountCondition)}{Calculator.ToMarkString(compare)}{count}]";
        }
    }
}
