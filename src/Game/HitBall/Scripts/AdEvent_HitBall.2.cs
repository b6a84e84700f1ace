namespace Game.HitBall.Scripts
{
    /// <summary>
    /// 砰砰打方块广告回调：交给游戏里的脚本
    /// </summary>
    public partial class AdEvent_HitBall
    {
        //有视频：开始复活倒计时
        static partial void ShowRevive() { ButtonCanvas.hasVideo = true; }
        //没有视频或没看完：结算失败
        static partial void NoRevive() { ButtonCanvas.Instance.PostLose(); }
        static partial void Revive() { ButtonCanvas.Instance.ReviveGame(); }
        static partial void ShowProp() { ButtonCanvas.Instance.propPanel.SetActive(true); }
        static partial void PropReward() { PropManager.Instance.videoReward(); }
        static partial void PropFail() { PropManager.Instance.videoFail(); }
        static partial void SkinVideoReady(bool ready) { SkinManager_HitBall.Instance.setBtnVideo(ready); }
        static partial void SkinReward() { SkinManager_HitBall.Instance.rewardSkin(); }
    }
}
