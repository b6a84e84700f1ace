/*
 * Runs the level-complete screen as a singleton. Awake builds the FairyGUI view and wires the
 * next-level and home buttons. show rolls a bonus state, stores it in GameManager.winStateNum, and
 * switches controller c1 to match. It then calls getWinState to fill that state's panel before
 * opening the banner, win and native ads. hide closes the native ad, and both buttons reset the
 * score before loading the next level or returning to the main menu.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;
using BELMEZA;
public class WinUI : BaseSpriteFallBall {
	private GComponent btn_nextLevel;
	private GComponent btn_home;
	public GTextField Tex_diamondNum;
	private GTextField Tex_nextlev;
	private GComponent props;
	public GComponent btn_watchVideo;
	private Controller controller;
	public static WinUI _Instance;
	/// <summary>
	/// Sets _Instance first, then builds the view and attaches it under the Sprite layer.
	/// img_nativePic is cached here because ADOpenYuanSheng reads its position.
	/// </summary>
	private void Awake() {
		_Instance = this;
		InitBaseUI("MainView", "WinUI");
		LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);

		btn_nextLevel = mainCom.GetChild("btn_nextLevel").asCom;
		btn_nextLevel.onClick.Add(btn_nextLevelOnClick);

		btn_home = mainCom.GetChild("btn_home").asCom;
		btn_home.onClick.Add(btn_homeOnClick);
		controller = mainCom.GetController("c1");

		img_nativePic = mainCom.GetChild("img_nativePic").asImage;
	}
	public int ranNum;

	public class WINSIZE {
		public static int width = 640;
		public static int height = 1136;
	}
	public class YuanShengPic {
		public static int width = 586;
		public static int height = 329;
	}

	private GImage img_nativePic;
	public void show() {

		string level = "qqdl" + (PlayerPrefs.GetInt("WinTime", 1) - 1);
		Debug.Log("level" + level);
		Debug.Log("winUI" + GameManager.score);
		// Sorts a roll in 0..99 (GetRandomInt includes its maximum) into three states: 0 for 0–29, 1
		// for 30–64 and 2 for 65–99. For example, 47 gives state 1.
		ranNum = MathUtil.GetRandomInt(0, 99);
		if (ranNum >= 0 && ranNum < 30) {
			ranNum = 0;
		}
		else if (ranNum >= 30 && ranNum < 65) {
			ranNum = 1;
		}
		else if (ranNum >= 65 && ranNum < 100) {
			ranNum = 2;
		}
		// Stored before getWinState runs, because that method reads winStateNum rather than taking
		// a parameter.
		GameManager.winStateNum = ranNum;
		controller.selectedIndex = GameManager.winStateNum;
		getWinState();
		GameManager.cdNotfullbtn = false;
		GameManager.CanRebirth = true;
		base.show();
		ADManager.Instance.OpenAd("banner");
		ADManager.Instance.OpenAd("level_win");
		GameManager._gameManager.GameStarted = false;
		GameManager.isGameUI = false;

		ADOpenYuanSheng();
	}

	public void ADOpenYuanSheng() {
		float x = img_nativePic.x;
		// The native ad is placed 30 units above the placeholder image and sized with the picture
		// size and the WINSIZE reference size.
		float y = img_nativePic.y - 30;
		ADManager.Instance.NativeADAdapter("yuans", YuanShengPic.width, YuanShengPic.height, (int)x, (int)y, WINSIZE.width, WINSIZE.height);
	}

	public void hide() {
		base.hide();
		ADManager.Instance.CloseAd("yuans");
	}

	public void dispose() {
		mainCom.Dispose();
	}
	public void getWinState() {
		if (GameManager.winStateNum == 0) {
			props = mainCom.GetChild("diamondPanel").asCom;
			btn_watchVideo = props.GetChild("btn_doubleRecive").asCom;
			showBtn_watchVideo();
			Tex_diamondNum = props.GetChild("Tex_diamondNum").asTextField;
			// Integer division happens before FloorToInt, so the tier is WinTime/10 + 1. With
			// WinTime 23 and totalTowersNum 5, the reward is 3*4 + 5 - 1 = 16.
			int maxLevel = Mathf.FloorToInt(PlayerPrefs.GetInt("WinTime") / 10) + 1;
			int Reward = maxLevel * 4 + GameManager.totalTowersNum - 1;
			GameManager.winTotaldiamondNum = Reward;
			Tex_diamondNum.text = Reward.ToString();
			GTextField num = btn_watchVideo.GetChild("Text_rewardNum").asTextField;
			// The index is advanced and wrapped before use, so each win shows the next entry of
			// rewardNums and starts over after the last.
			GameManager.rewardNumIndex++;
			GameManager.rewardNumIndex %= GameManager.rewardNums.Length;
			GameManager.diamondWatchVDNum = GameManager.rewardNums[GameManager.rewardNumIndex];
			num.text = GameManager.diamondWatchVDNum.ToString();
		}
		if (GameManager.winStateNum == 1) {
			props = mainCom.GetChild("superBulletPanel").asCom;
			btn_watchVideo = props.GetChild("btn_doubleRecive").asCom;
			showBtn_watchVideo();
		}
		if (GameManager.winStateNum == 2) {
			props = mainCom.GetChild("coolDownPanel").asCom;
			btn_watchVideo = props.GetChild("btn_doubleRecive").asCom;
			showBtn_watchVideo();
		}
		props.visible = true;
		btn_watchVideo.onClick.Add(btn_watchVideoOnclick);

		// If the cooldown isn't ready, the whole bonus panel is hidden, including its button.
		if (!GameManager.isCdReadey) {
			hidePanel();
		}
	}

	public void hidePanel() {
		props.visible = false;
	}
	public void hideBtn_watchVideo() {
		btn_watchVideo.visible = false;
	}
	private void showBtn_watchVideo() {
		btn_watchVideo.visible = true;
	}
	private void btn_watchVideoOnclick() {
		if (GameManager.winStateNum == 0) {
			ADManager.Instance.OpenAd("dj_mfzs");
			SoundManager._soundManager.stop("BG");
			// CDTYPE holds 10 + winStateNum, so its value marks which panel opened the video.
			GameManager.CDTYPE = 10;
		}
		if (GameManager.winStateNum == 1) {
			ADManager.Instance.OpenAd("dj_mfzs");
			SoundManager._soundManager.stop("BG");
			GameManager.CDTYPE = 11;
		}
		if (GameManager.winStateNum == 2) {
			ADManager.Instance.OpenAd("dj_mfzs");
			SoundManager._soundManager.stop("BG");
			GameManager.CDTYPE = 12;
		}
	}
	private void btn_nextLevelOnClick() {
		string level = "qqdl" + PlayerPrefs.GetInt("WinTime", 1);
		Debug.Log("levelStart" + level);
		GameManager.score = 0;
		hide();
		// The scene name uses WinTime + 1, so WinTime 3 loads Level4, while the label set below
		// shows 3.
		SceneManager.LoadScene("Level" + (PlayerPrefs.GetInt("WinTime") + 1));
		GameUI._Instance.showTexLevel("" + PlayerPrefs.GetInt("WinTime"));

	}

	private void btn_homeOnClick() {
		GameManager.score = 0;
		hide();
		GameUI._Instance.hide();
		MainUI_FallBall._Instance.show();
		GameManager._gameManager.GameStarted = false;
	}
}
