using Gravity.ColorRoad;
using UnityEngine;

/// <summary>
/// Holds the level that is being played under levelHolder: LoadLevel swaps it for another level's
/// prefab and has InGameController find the new spawn point and ball.
/// </summary>
public class InGameLevelController : MonoBehaviour
{
    public Transform levelHolder;

    private static InGameLevelController instance;

    public static InGameLevelController Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(InGameLevelController)) as InGameLevelController;
                if (!instance)
                    Debug.Log("Can not find InGameLevelController instance.");
            }

            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDisable()
    {
        instance = null;
    }

    public void LoadLevel(int levelId)
    {
        LevelData levelData;
        if (!GameDataSet.Instance.levelDataDictionary.TryGetValue(levelId, out levelData))
        {
            Debug.LogFormat("Invalid level {0}", levelId);
            return;
        }

        // The old level is hidden at once, so the tag lookups below find only the new level's
        // objects.
        for (int i = levelHolder.childCount - 1; i >= 0; --i)
        {
            GameObject old = levelHolder.GetChild(i).gameObject;
            old.SetActive(false);
            Destroy(old);
        }

        // As InGameController loads the first level: the asset is named after the part of
        // LevelPath behind its first '/'.
        string[] strings = levelData.LevelPath.Split('/');
        var level = PayManager.ab.LoadAsset(strings[1]);
        Instantiate(level, levelHolder);

        InGameController controller = InGameController.Instance;
        controller.SetLevelSkyBox(levelId);
        controller.LevelNum = "" + levelId;
        controller.ClearTempCollections();
        controller.ResetWhenLoadLevel();
    }
}
