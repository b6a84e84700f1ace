/*
 * Always false. Any(NonSatisfied(), x) behaves like x alone.
 */
namespace HyperCasual.Conditions
{
    /// <summary>
    /// Class representing a condition that will never be met.
    /// </summary>
    public class NonSatisfiedCondition : Condition
    {
        public override bool IsSatisfied()
        {
            return false;
        }
    }
}
