/*
 * Entry point for the leaderboard. On enable it opens an ad and chooses the first panel from the
 * saved name: the name entry panel when no name is saved, otherwise the leaderboard.
 */
using UnityEngine;
namespace Caltevia.TileMaster
{
    public class RankingStart : MonoBehaviour {
        GameObject game;
        private void OnEnable()
        {
            ADManager.Instance.OpenAd("phb");
            PianoManager.Instance.CrownName =PlayerPrefs.GetString("TestString");
            if (PianoManager.Instance.CrownName == "")
            {
                Debug.Log("当前名字为空");
                new PianoName();
                return;
            }
            Debug.Log("加载排名面板");
            new LoadRanking();
        }
        /// <summary>
        /// 使用不会销毁脚本挂载的gameobject方法销毁资源
        /// </summary>
        private void OnDisable()
        {
            Debug.Log("生命周期OnDisable");
            // Any of the three panels may be the one showing, so each event is sent.
            EventManager.GetInstance.DispatchEvent("PianoName", null);
            EventManager.GetInstance.DispatchEvent("PianoNameOne", null);
            EventManager.GetInstance.DispatchEvent("LoadRanking", null);
        }
        /// <summary>
        /// 脚本挂载的物体销毁
        /// </summary>
        private void OnDestroy()
        {
            Debug.Log("生命周期OnDestroy");
            // Repeats the dispatch from OnDisable when the object is destroyed.
            EventManager.GetInstance.DispatchEvent("PianoName", null);
            EventManager.GetInstance.DispatchEvent("PianoNameOne", null);
            EventManager.GetInstance.DispatchEvent("LoadRanking", null);
        }
    }
}
