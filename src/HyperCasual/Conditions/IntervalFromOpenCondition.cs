/*
 * Compares Time.time with span in total seconds. Time.time is scaled game time since launch, so it
 * restarts each launch and follows Time.timeScale.
 */
using UnityEngine;

namespace HyperCasual.Conditions
{
    public class IntervalFromOpenCondition : IntervalCondition
    {
        public IntervalFromOpenCondition(UnityTimeSpan span, Calculator.CompareOperation compare)
            : base(span, compare)
        {
        }

        public override bool IsSatisfied()
        {
            return Calculator.Calculate(Time.time, compare, span.ToTotalSeconds());
        }
    }
}
