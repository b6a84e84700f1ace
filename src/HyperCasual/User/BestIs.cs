/*
 * Declares whether the best score is the highest value or the least value.
 */
namespace HyperCasual.User
{
    public enum BestIs
    {
        Highest, Least
    } 
}
