using FairyGUI;
using UnityEngine;

/// <summary>
/// Base of the tower shooter's FairyGUI screens: InitBaseUI builds the view hidden, and each screen
/// attaches it to a layer and opens it with show.
/// </summary>
public abstract class BaseSpriteFallBall : MonoBehaviour {
	public GComponent mainCom;

	public void InitBaseUI(string package, string component) {
		if (UIPackage.GetByName(package) == null) {
			UIPackage.AddPackage("UI/" + package);
		}
		mainCom = UIPackage.CreateObject(package, component).asCom;
		mainCom.SetSize(GRoot.inst.width, GRoot.inst.height);
		mainCom.visible = false;
	}

	public virtual void show() {
		mainCom.visible = true;
	}

	public virtual void hide() {
		mainCom.visible = false;
	}

	/// <summary>
	/// Each level scene builds its own screens, so a screen's view goes with its object.
	/// </summary>
	protected virtual void OnDestroy() {
		if (mainCom != null) {
			mainCom.Dispose();
		}
	}
}
