// Stand-in for the Unity Logs Viewer (Reporter): the viewer component; OnGUIDraw draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw() { }
}
