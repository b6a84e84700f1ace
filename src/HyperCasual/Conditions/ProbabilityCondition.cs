/*
 * Passes at random with probability rate, clamped to 0..1 in the constructor. Each IsSatisfied
 * call draws a fresh Random.value, so repeated checks can differ.
 */
using System;
using UnityEngine;


namespace HyperCasual.Conditions
{
    /// <summary>
    /// Probability class to conditionally control as a percentage.
    /// </summary>
    public class ProbabilityCondition : Condition
    {
        protected float rate;

        public ProbabilityCondition(float rate)
        {
            this.rate = Mathf.Clamp01(rate);
        }

        public override bool IsSatisfied()
        {
            // Random.value can return exactly 0, so without this check a rate of 0 could still
            // pass. A rate of 1 always passes, because Random.value never exceeds 1.
            if (rate == 0.0f)
            {
                return false;
            }

            return UnityEngine.Random.value <= rate;
        }

        /// <summary>
        /// Format example: [ProbabilityCondition0.25]
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"[{nameof(ProbabilityCondition)}{rate}]";
        }
    }
}
