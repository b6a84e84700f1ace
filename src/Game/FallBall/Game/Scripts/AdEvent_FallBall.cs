/*
 * Registers the ball-drop game's handlers for the rebirth video events through EventManager. A
 * ready video is opened by ADManager, and a watched one clears the rebirth flag and resumes the
 * run. A missing or unfinished video opens the fail screen.
 */
using UnityEngine;

namespace Game.FallBall.Game.Scripts
{
    /// <summary>
    /// 球球掉落广告回调方法
    /// </summary>
    public class AdEvent_FallBall
    {
        public static void initEvent()
        {
            Debug.Log("注册球球掉落广告回调事件");
            //复活视频准备好，播放复活视频
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", new Event_CallBack(checkFun1));
            //看视频复活，本关只复活一次
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", watchFun1);
            //没有复活视频或没看完，显示失败界面
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", new Event_CallBack(checkFail1));
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", watchFail1);
        }

        private static void checkFun1(object _data) { ADManager.Instance.OpenAd("level_fail_mfzs"); }
        /// <summary>
        /// Clearing isEnterStop and setting GameStarted lets play continue without reloading the
        /// scene.
        /// </summary>
        private static void watchFun1(object _data) { GameManager.CanRebirth = false; GameManager.isEnterStop = false; GameManager._gameManager.GameStarted = true; }
        private static void checkFail1(object _data) { FailUI_FallBall._Instance.show(); }
        private static void watchFail1(object _data) { FailUI_FallBall._Instance.show(); }
    }
}
