using UnityEngine;
/// <summary>
/// 高台跳球广告回调方法
/// </summary>
public class AdEvent_JumpBall
{
	public static void initEvent()
	{
		Debug.Log("注册高台跳球广告回调事件");
		//看视频复活
		EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", watchFun1);
	}

	/// <summary>
	/// Revive after a watched video: the egg goes on from above the ring it failed on.
	/// </summary>
	private static void watchFun1(object _data)
	{
		Debug.Log("高台跳球复活视频播放成功");
		EggMove.Instance.ContinueGame();
	}
}
