using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The tower shooter's home screen, opened from the win screen: its start button loads the level
/// after the ones already won.
/// </summary>
public class MainUI_FallBall : BaseSpriteFallBall {
	public static MainUI_FallBall _Instance;
	private GComponent btn_start;

	private void Awake() {
		_Instance = this;
		InitBaseUI("MainView", "MainUI");
		LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);

		btn_start = mainCom.GetChild("btn_start").asCom;
		btn_start.onClick.Add(btn_startOnClick);
	}

	public override void show() {
		base.show();
		GameManager.isGameUI = false;
	}

	private void btn_startOnClick() {
		hide();
		GameManager.isGameUI = true;
		GameManager.score = 0;
		SceneManager.LoadScene("Level" + (PlayerPrefs.GetInt("WinTime") + 1));
	}
}
