using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The tower shooter's fail screen: retry reloads the level from the start, home opens the home
/// screen.
/// </summary>
public class FailUI_FallBall : BaseSpriteFallBall {
	public static FailUI_FallBall _Instance;
	private GComponent btn_restart;
	private GComponent btn_home;

	private void Awake() {
		_Instance = this;
		InitBaseUI("MainView", "FailUI");
		LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);

		btn_restart = mainCom.GetChild("btn_restart").asCom;
		btn_restart.onClick.Add(btn_restartOnClick);

		btn_home = mainCom.GetChild("btn_home").asCom;
		btn_home.onClick.Add(btn_homeOnClick);
	}

	public override void show() {
		base.show();
		GameManager._gameManager.GameStarted = false;
		GameManager.isMouseDown = false;
	}

	/// <summary>
	/// The score, Stop and rebirth flags are statics that outlive the reload, so both buttons reset them.
	/// </summary>
	private void resetRun() {
		hide();
		GameManager.score = 0;
		GameManager.isEnterStop = false;
		GameManager.CanRebirth = true;
	}

	private void btn_restartOnClick() {
		resetRun();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	private void btn_homeOnClick() {
		resetRun();
		GameUI._Instance.hide();
		MainUI_FallBall._Instance.show();
	}
}
