/*
 * The player's profile across scenes: the crowns won in songs. No song results are kept in this
 * build, so the total stays at zero.
 */
using HyperCasual;

namespace Caltevia.TileMaster
{
    public class ProfileHelper : SingletonMonoBehaviour<ProfileHelper>
    {
        public int TotalCrowns { get; private set; }

        protected override void AwakeValidly()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
