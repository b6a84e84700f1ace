/*
 * Reports the player's clicks to analytics. The analytics service is not here, so each event is
 * only written to the log.
 */
using UnityEngine;

namespace Caltevia.Utils
{
    public class AnalyticsHelper
    {
        static AnalyticsHelper _instance;

        public static AnalyticsHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AnalyticsHelper();
                }
                return _instance;
            }
        }

        public void LogClickItem(string item)
        {
            Debug.Log("AnalyticsHelper:LogClickItem->" + item);
        }
    }
}
