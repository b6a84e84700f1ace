/*
 * Draws a draggable IMGUI debug window titled "Localization Debug" containing a Current Language
 * label.
 */
using UnityEngine;

public class LocalizationDebug : MonoBehaviour
{
    public int windowID;
    public Rect windowRect = new Rect(10, 10, 500, 100);

    void OnGUI()
    {
        // GUILayout.Window returns the moved rect; storing it keeps drags between frames.
        windowRect = GUILayout.Window(windowID, windowRect, DebugWindow, "Localization Debug");
    }

    void DebugWindow(int id)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Current Language");
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.EndHorizontal();

        GUI.DragWindow();
    }
}
