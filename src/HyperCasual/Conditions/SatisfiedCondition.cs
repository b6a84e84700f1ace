/*
 * Always true. NotCondition uses it in place of a null inner condition.
 */
namespace HyperCasual.Conditions
{
    /// <summary>
    /// Class representing a condition that will always be met.
    /// </summary>
    public class SatisfiedCondition: Condition
    {
        public override bool IsSatisfied()
        {
            return true;
        }
    }
}
