/*
 * Base for conditions that compare an elapsed time with span using compare. Subclasses read the
 * elapsed time from a manager or from Time.time. The only constructor sets both fields, so their
 * initial values are always replaced.
 */
namespace HyperCasual.Conditions
{
    public abstract class IntervalCondition: Condition
    {
        protected UnityTimeSpan span = UnityTimeSpan.CreateFromTotalSeconds(0.0f);
        protected Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo;

        public IntervalCondition(UnityTimeSpan span, Calculator.CompareOperation compare)
        {
            this.span = span;
            this.compare = compare;
        }

        /// <summary>
        /// Format example: [IntervalCondition&gt;=(span)]
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // span is formatted by UnityTimeSpan's own ToString.
            return $"[{nameof(IntervalCondition)}{Calculator.ToMarkString(compare)}{span}]";
        }
    }
}
