/*
 * Holds the texts, icon names and two commands that one message box's view binds to, and each
 * property raises its change through SetProperty. The manager fills the properties on each open
 * and sets ClosingCallback and owner once. The Yes and No commands call back through
 * ClosingCallback with owner, so the manager knows which box answered.
 */
using System;
using Gravity.DataBinding;
using UnityEngine;

public class MessageBoxViewModel : BindableObject {
	public Action<object, MessageBoxResult> ClosingCallback;
    /// <summary>
    /// Read each time YesCommand checks whether it can execute, so the predicate set by the latest
    /// open applies; null means Yes is always allowed.
    /// </summary>
    public Func<bool> VerifyConfirm;
	public object owner;

    #region 数据模型
    private string noText;
	private string yesText;
	private string titleText;
	private string messageText;
	private string iconName;
    private string frameBgName;
    private string iconBgName;
	private string iconObjectName;
	private string iconObjectDesc;
	private string level;
	private string count;
	/// <summary>
	/// Raised and then reset to zero on every Yes click.
	/// </summary>
	private int clickYesButton;
	private ICommand noCommand;
	private ICommand yesCommand;

	public int ClickYesButton {
		get {
			return clickYesButton;
		}
		set {
			SetProperty<int>(ref clickYesButton, value, "ClickYesButton");
		}
	}

	public string NoText {
		get {
			return noText;
		}
		set {
			SetProperty<string>(ref noText, value, "NoText");
		}
	}

	public string YesText {
		get {
			return yesText;
		}
		set {
			SetProperty<string>(ref yesText, value, "YesText");
		}
	}

	public string TitleText {
		get {
			return titleText;
		}
		set {
			SetProperty<string>(ref titleText, value, "TitleText");
		}
	}

	public string MessageText {
		get {
			return messageText;
		}
		set {
			SetProperty<string>(ref messageText, value, "MessageText");
		}
	}
	public string FrameBgName {
		get {
			return frameBgName;
		}

		set {
			SetProperty<string>(ref frameBgName, value, "FrameBgName");
		}
	}

	public string IconBgName {
		get {
			return iconBgName;
		}

		set {
			SetProperty<string>(ref iconBgName, value, "IconBgName");
		}
	}

	public string IconName {
		get {
			return iconName;
		}
		set {
			SetProperty<string>(ref iconName, value, "IconName");
		}
	}

	public string IconObjectName {
		get {
			return iconObjectName;
		}
		set {
			SetProperty<string>(ref iconObjectName, value, "IconObjectName");
		}
	}

	public string IconObjectDesc {
		get {
			return iconObjectDesc;
		}
		set {
			SetProperty<string>(ref iconObjectDesc, value, "IconObjectDesc");
		}
	}

	public string Level {
		get {
			return level;
		}
		set {
			SetProperty<string>(ref level, value, "Level");
		}
	}

	public string Count {
		get {
			return count;
		}
		set {
			SetProperty<string>(ref count, value, "Count");
		}
	}

	public ICommand NoCommand {
		get {
			return noCommand;
		}

		// Private setters: the commands are created once in the constructor, and the view only
		// reads them.
		private set {
			SetProperty<ICommand>(ref noCommand, value, "NoCommand");
		}
	}

	public ICommand YesCommand {
		get {
			return yesCommand;
		}

		private set {
			SetProperty<ICommand>(ref yesCommand, value, "YesCommand");
		}
	}
    #endregion

    string audioName = "Comfirm";
    #region Init

    public MessageBoxViewModel() {
		NoCommand = new RelayCommand(ClickNo);
		// Yes is gated by VerifyIsCanClick; No has no condition.
		YesCommand = new RelayCommand(ClickYes, VerifyIsCanClick);
	}

    private bool VerifyIsCanClick()
    {
        return VerifyConfirm == null || VerifyConfirm();
    }
	#endregion

	public void ClickYes () {
		// Two SetProperty calls, first to one above the current value and then to zero, so each
		// click passes through a nonzero value and ends at zero.
		ClickYesButton++;
		ClickYesButton = 0;
		PlayConfirmAudio ();
		// A view model with no ClosingCallback reports nothing.
		if(ClosingCallback != null) {
			ClosingCallback(owner, MessageBoxResult.Yes);
		}		
	}

	public void ClickNo () {
		PlayExitAudio ();
		if(ClosingCallback != null) {
			ClosingCallback(owner, MessageBoxResult.No);
		}
	}

	void PlayExitAudio() {
		GameAudioManager.Instance.PlaySingleAudio("close");
	}

	void PlayConfirmAudio() {
	}
}
