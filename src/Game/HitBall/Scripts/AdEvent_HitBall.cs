/*
 * Registers, through EventManager, the block-hitting game's handlers for three rewarded videos:
 * rebirth, an extra ball and a skin unlock. Ready events turn a button or panel on. Success events
 * hand out the reward through ButtonCanvas, PropManager or SkinManager_HitBall. Fail events fall
 * back to the lose screen or the prop failure path.
 */
using UnityEngine;

namespace Game.HitBall.Scripts
{
    /// <summary>
    /// 砰砰打方块广告回调方法
    /// </summary>
    public class AdEvent_HitBall
    {
        public static void initEvent()
        {
            Debug.Log("注册砰砰打方块广告回调事件");
            //复活视频是否准备好
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", new Event_CallBack(checkFun1));
            // Without a rebirth video, the lose screen is posted at once.
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", new Event_CallBack(checkFail1));
            //看视频复活
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", watchFun1);
            // An unfinished rebirth video ends in the same lose screen as having no video.
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", watchFail1);
            //看视频加球
            EventManager.GetInstance.AddEventListener("dj_mfzs_ready_success", new Event_CallBack(checkFun2));
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_success", watchFun2);
            // The extra-ball video has no ready-fail listener here, so propPanel simply stays as
            // it was.
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_fail", watchFail2);
            //看视频解锁皮肤
            EventManager.GetInstance.AddEventListener("skin_ready_success", new Event_CallBack(checkFun3));
            // The skin button's video state follows both ready events: true on success, false on
            // fail.
            EventManager.GetInstance.AddEventListener("skin_ready_fail", new Event_CallBack(checkFail3));
            EventManager.GetInstance.AddEventListener("skin_video_success", watchFun3);
        }

        /// <summary>
        /// hasVideo records that a rebirth video can be offered.
        /// </summary>
        private static void checkFun1(object _data) { Debug.Log("砰砰打方块复活视频准备成功"); ButtonCanvas.hasVideo = true; }
        private static void checkFail1(object _data) { ButtonCanvas.Instance.PostLose(); }
        private static void watchFun1(object _data) { ButtonCanvas.Instance.ReviveGame(); }
        private static void watchFail1(object _data) { ButtonCanvas.Instance.PostLose(); }
        private static void checkFun2(object _data) { ButtonCanvas.Instance.propPanel.SetActive(true); }
        private static void watchFun2(object _data) { PropManager.Instance.videoReward(); }
        private static void watchFail2(object _data) { PropManager.Instance.videoFail(); }
        private static void checkFun3(object _data) { SkinManager_HitBall.Instance.setBtnVideo(true); }
        private static void checkFail3(object _data) { SkinManager_HitBall.Instance.setBtnVideo(false); }
        private static void watchFun3(object _data) { SkinManager_HitBall.Instance.rewardSkin(); }
    }
}
