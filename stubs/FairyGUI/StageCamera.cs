// Stand-in for FairyGUI: StageCamera, the UI camera ("Stage Camera") that FairyGUI puts in the scene, kept across loads, when the UI first shows.
using UnityEngine;

namespace FairyGUI
{
    public class StageCamera : MonoBehaviour
    {
        public static string Name = "Stage Camera";

        public static void CheckMainCamera()
        {
            if (GameObject.Find(Name) != null) return;
            var go = new GameObject(Name, typeof(Camera), typeof(StageCamera));
            Object.DontDestroyOnLoad(go);
        }
    }
}
