namespace HyperCasual.Conditions
{
    /// <summary>
    /// Base class to have only one IsSatisfied method to indicate whether to satisfy or not.
    /// </summary>
    public abstract class Condition
    {
        /// <summary>
        /// If it satisfies the condition, it returns true.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsSatisfied();
    }
}
