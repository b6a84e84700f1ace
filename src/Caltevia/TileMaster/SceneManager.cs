/*
 * Opens and closes the piano game's screens as a stack. Each opened screen gets a root object
 * named after it, opened with the data it was given, and the one on top is the current screen.
 * CloseScene removes the top screen and shows the one below it again. The scene files are not
 * here, so a screen's root holds nothing else.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Caltevia.TileMaster
{
    public class SceneManager : MonoSingleton<SceneManager>
    {
        class OpenedScene
        {
            public GameObject root;
            public object data;
        }

        List<OpenedScene> scenes = new List<OpenedScene>();

        /// <summary>
        /// Opens a screen over the current one. With hideUnder the screen below is hidden until
        /// this one closes; without it the new screen pops up over it.
        /// </summary>
        public void OpenScene(string sceneName, object data = null, bool hideUnder = true)
        {
            Debug.Log("SceneManager:OpenScene->" + sceneName);
            if (hideUnder && scenes.Count > 0)
            {
                scenes[scenes.Count - 1].root.SetActive(false);
            }
            OpenedScene scene = new OpenedScene();
            scene.root = new GameObject(sceneName);
            scene.root.transform.SetParent(transform, false);
            scene.data = data;
            scenes.Add(scene);
        }

        public void CloseScene()
        {
            if (scenes.Count == 0)
            {
                return;
            }
            OpenedScene top = scenes[scenes.Count - 1];
            scenes.RemoveAt(scenes.Count - 1);
            Debug.Log("SceneManager:CloseScene->" + top.root.name);
            Destroy(top.root);
            if (scenes.Count > 0)
            {
                scenes[scenes.Count - 1].root.SetActive(true);
            }
        }
    }
}
