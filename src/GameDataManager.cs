using UnityEngine;

using Gravity.IO;
using Gravity.IO.ZLib;

using Booster;

public class GameDataManager : MonoBehaviour
{
	public string NextSceneName {get;set;}

	private static GameDataManager instance;

	public static GameDataManager GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<GameDataManager>();
			if (instance == null)
			{
				GameObject go = new GameObject("GameDataManager");
				instance = go.AddComponent<GameDataManager>();
				// Init runs only when no GameDataManager exists in the scene and one is created
				// here.
				instance.Init();
			}
		}

		return instance;
	}

	void Awake()
	{
		// The holder survives scene loads so NextSceneName stays readable in the next scene.
		DontDestroyOnLoad(gameObject);
	}

	private void Init()
	{
		BagManager.Instance.CreateInstance();
		PlayerCharacter.Instance.InitInstance();
	}

	private void Cleaner()
	{
		BagManager.Instance.ClearInstance();
		PlayerCharacter.Instance.ClearInstance();
	}
}
