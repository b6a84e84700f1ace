namespace Game.FallBall.Game.Scripts
{
    /// <summary>
    /// 球球掉落广告回调：交给失败界面
    /// </summary>
    public partial class AdEvent_FallBall
    {
        static partial void ShowFail() { FailUI_FallBall._Instance.show(); }
    }
}
