/*
 * Routes scene changes in one of two ways. The first goes through the SceneLoader loading scene,
 * storing the target in GameDataManager.NextSceneName for SceneLoader.Start to pick up. The second
 * loads the scene directly, then unloads unused assets and runs a garbage collection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

#region SceneLoaderManager

public class SceneLoaderManager
{
    /// <summary>
    /// Is asynchronously load next scene
    /// </summary>
    public static bool isUseAsyn = true;
    public static void LoadScene(string sceneName)
    {
        // An empty name or a missing GameDataManager turns the call into a no-op.
        if (string.IsNullOrEmpty(sceneName) || GameDataManager.GetInstance() == null)
        {
            return;
        }
        // Stored on both paths, so NextSceneName holds the latest requested scene.
        GameDataManager.GetInstance().NextSceneName = sceneName;

        if (isUseAsyn)
        {
            SceneManager.LoadScene("SceneLoader");
        }
        else
        {
            SceneManager.LoadScene(sceneName);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    /// <summary>
    /// Bypasses NextSceneName and the loading scene.
    /// </summary>
    public static void LoadStartScene()
    {
        SceneManager.LoadScene("Start");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}

#endregion
