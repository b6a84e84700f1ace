/*
 * Draws a draggable IMGUI window with a text field and clipboard buttons. Copy sends the field's
 * text to SystemUtility's clipboard. Paste asks SystemUtility for the clipboard and writes the
 * result into the field from its callback. windowRect is stored back each frame, so dragging moves
 * the window permanently.
 */
using UnityEngine;
using Gravity.Platform;

public class SystemUtilityDebug : MonoBehaviour
{
    public string content;
    public int windowID;
    public Rect windowRect = new Rect(10, 10, 500, 500);

    void OnGUI()
    {
        windowRect = GUILayout.Window(windowID, windowRect, DebugWindow, "System Utility Debug");
    }

    private void DebugWindow(int id)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Content", GUILayout.Width(100));
        content = GUILayout.TextField(content);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Clipboard", GUILayout.Width(100));
        if (GUILayout.Button("Copy"))
        {
            SystemUtility.Instance.SetClipboard(content);
        }
        if (GUILayout.Button("Paste"))
        {
            SystemUtility.Instance.GetClipboard((x) => { content = x; });
        }
        GUILayout.EndHorizontal();

        GUI.DragWindow();
    }
}
