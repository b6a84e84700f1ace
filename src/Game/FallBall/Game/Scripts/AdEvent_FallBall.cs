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
            //没有复活视频或没看完，显示失败界面
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", new Event_CallBack(checkFail1));
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", watchFail1);
        }

        private static void checkFail1(object _data) { FailUI_FallBall._Instance.show(); }
        private static void watchFail1(object _data) { FailUI_FallBall._Instance.show(); }
    }
}
