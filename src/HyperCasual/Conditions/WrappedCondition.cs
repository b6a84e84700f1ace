/*
 * Turns a Func<bool> into a Condition. The func is called again on every IsSatisfied, so it sees
 * the current state each time.
 */
using System;


namespace HyperCasual.Conditions
{
    /// <summary>
    /// Class that creates an Condition object from a simple conditional expression.
    /// </summary>
    public class WrappedCondition : Condition
    {
        private Func<bool> func;
        public WrappedCondition(Func<bool> func)
        {
            this.func = func;
        }

        public override bool IsSatisfied()
        {
            return func();
        }
    }
}
