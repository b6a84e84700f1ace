/*
 * Links ad events to game actions. initEvent adds five listeners to the shared EventManager. The
 * two ready-success events ask AdButtonManager to check whether that reward is available. The
 * three video-success events grant a reward, except the rotary one, which re-dispatches
 * rotarySuccess for the wheel popup.
 */
using UnityEngine; 
/// <summary>
/// 滚雪球游戏广告回调方法 
/// </summary>
public class AdEvent_RollBall
{
	public static void initEvent()
	{
		Debug.Log("注册滚雪球广告回调事件");
		EventManager.GetInstance.AddEventListener("rotary_mfzs_ready_success", new Event_CallBack(checkFun1));
		EventManager.GetInstance.AddEventListener("dj_mfzs_ready_success", new Event_CallBack(checkFun2));
		//看视频领取金币
		EventManager.GetInstance.AddEventListener ("home_mfzs_video_success", watchFun1);
		//看视频复活
		EventManager.GetInstance.AddEventListener ("dj_mfzs_video_success", watchFun2);
        //看视频大转盘 
        EventManager.GetInstance.AddEventListener("rotary_mfzs_video_success", watchFun3);

    }
    
    private static void watchFun3(object _data)
    {
        Debug.Log("视频播放成功");
        // The event is re-dispatched instead of handled here, so whichever GiftUI is listening for
        // rotarySuccess starts its wheel; the payload is null.
        EventManager.GetInstance.DispatchEvent("rotarySuccess", null);
    }

    private static void watchFun2(object _data){

		AdButtonManager.Instance.FuHuoChenggong ();
	}

	private static void watchFun1(object _data) {
        AdButtonManager.Instance.Doublegoldcoins();
    }

    private static void checkFun1(object _data) {
        Debug.Log("滚雪球转盘视频准备成功");
        AdButtonManager.Instance.IsDoublegoldcoins();
    }

	private static void checkFun2(object _data) {

		AdButtonManager.Instance.IsFuHuo ();

    }
   

}
