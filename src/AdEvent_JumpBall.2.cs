/// <summary>
/// 高台跳球广告回调：交给蛋
/// </summary>
public partial class AdEvent_JumpBall
{
	static partial void ContinueGame() { EggMove.Instance.ContinueGame(); }
}
