/*
 * Ends the level when the rewarded video fails to get ready. While enabled, the component listens
 * for that event, then logs the finish, closes the current scene and opens the results scene,
 * passing itself along.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Caltevia.Utils;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace Caltevia.TileMaster
{
    public class ExitContinue : SSController
    {
        public CountdownView countdown;
        MainGameSceneController maingame;
        private void OnEnable()
        {
            // The listener is added on enable and removed on disable, so a hidden panel never
            // reacts to the event.
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", Check_fail);
        }
        private void OnDisable()
        {
            EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_ready_fail", Check_fail);
        }
        void Update()
        {
        }

        void Check_fail(object obj)
        {
            Debug.Log("视频广告准备失败");
            FinishGame();
        }

        public void FinishGame()
        {
            AnalyticsHelper.Instance.LogClickItem("Finish Game");
            SceneManager.Instance.CloseScene();
            SceneManager.Instance.OpenScene(ProjectConstants.Scenes.ResultUI, this, false);
        }

    }
}
