using System.Collections;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The tower shooter's in-level HUD: level, score and diamond count. It opens with the level scene.
/// </summary>
public class GameUI : BaseSpriteFallBall {
	public static GameUI _Instance;
	private GTextField Tex_level;
	private GTextField Tex_score;
	private GTextField Tex_diamondNum;

	private void Awake() {
		_Instance = this;
		InitBaseUI("MainView", "GameUI");
		LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);

		Tex_level = mainCom.GetChild("Tex_level").asTextField;
		Tex_score = mainCom.GetChild("Tex_score").asTextField;
		Tex_diamondNum = mainCom.GetChild("Tex_diamondNum").asTextField;

		showTexLevel("" + PlayerPrefs.GetInt("WinTime"));
		showScore();
		showDiamondNum();
		if (GameManager.isGameUI) {
			show();
		}
	}

	/// <summary>
	/// LevelScript raises LevelComplere a second after the last tower falls; the win is counted
	/// under "WinTime" once and the win screen opens.
	/// </summary>
	private void Update() {
		if (GameManager._gameManager && GameManager._gameManager.LevelComplere && !isWin) {
			isWin = true;
			PlayerPrefs.SetInt("WinTime", PlayerPrefs.GetInt("WinTime") + 1);
			WinUI._Instance.show();
		}
	}
	private bool isWin = false;

	public void showTexLevel(string level) {
		Tex_level.text = level;
	}

	public void showScore() {
		Tex_score.text = GameManager.score.ToString();
	}

	public void showDiamondNum() {
		Tex_diamondNum.text = PlayerPrefs.GetInt("diamondNum").ToString();
	}

	/// <summary>
	/// Starts the firing sound again on the next frame if the player is still holding down.
	/// </summary>
	public IEnumerator OpenSound() {
		yield return null;
		if (GameManager.isMouseDown && SoundManager._soundManager) {
			SoundManager._soundManager.play("shotLong");
		}
	}
}
