/*
 * Draws a draggable IMGUI window that drives ScreenManagerEx by hand. One button per panel toggles
 * that panel, and one button per screen state changes to or pushes that state; Pop pops the state
 * stack. Save, Load and Clear keep state mementos in a list that belongs only to this component.
 * The window body is rebuilt from the manager's current panels and states on every OnGUI pass, so
 * each button acts on the frame it is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuDebug : MonoBehaviour {
	/// <summary>
	/// Must differ from every other IMGUI window shown at the same time, because GUILayout.Window
	/// uses it to tell windows apart.
	/// </summary>
	public int windowID ;
	private List<ScreenManagerEx.StateMemento> stateMementoList;

	private void Awake() {
		stateMementoList = new List<ScreenManagerEx.StateMemento>();
	}

	public Rect windowRect = new Rect(10f, 10f, 500f, 500f);
	private void OnGUI() {
		// Assigning the result back keeps the position the user dragged the window to.
		windowRect = GUILayout.Window(windowID, windowRect, DebugWindow, "Menu Debug");
	}

	private void DebugWindow(int id) {
		GUILayout.BeginHorizontal();
		GUILayout.Label("Toggle Panel");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		foreach(GameObject obj in ScreenManagerEx.Instance.panels) {
			if(GUILayout.Button(obj.name)) {
				ScreenManagerEx.Instance.TogglePanel(obj.name);
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Change State");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		foreach(ScreenManagerEx.ScreenState state in ScreenManagerEx.Instance.screenStates) {
			if(GUILayout.Button(state.name)) {
				ScreenManagerEx.Instance.ChangeState(state.name);
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("State Stack");
		GUILayout.Label(string.Format("Count = {0}", ScreenManagerEx.Instance.StateStackCount));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		foreach(ScreenManagerEx.ScreenState state in ScreenManagerEx.Instance.screenStates) {
			if(GUILayout.Button(string.Format("Push {0}", state.name))) {
				ScreenManagerEx.Instance.PushState(state.name);
			}
		}
		if(GUILayout.Button("Pop")) {
			ScreenManagerEx.Instance.PopState();
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("State Memento");
		GUILayout.Label(string.Format("Count = {0}", stateMementoList.Count));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		int i = 0;
		foreach (ScreenManagerEx.StateMemento memeto in stateMementoList) {
			// Labels are list positions, so Load 0 is the first memento saved since the last
			// Clear.
			if (GUILayout.Button(string.Format("Load {0}", i++))) {
				ScreenManagerEx.Instance.SetStateStackMemento(memeto);
			}
		}
		if (GUILayout.Button("Save")) {
			ScreenManagerEx.StateMemento memento = ScreenManagerEx.Instance.GetStateMemento();
			stateMementoList.Add(memento);
		}
		if (GUILayout.Button("Clear")) {
			stateMementoList.Clear();
		}
		GUILayout.EndHorizontal();

		// Called last so the buttons above take clicks before the rest of the window becomes a
		// drag handle.
		GUI.DragWindow();
	}
}
