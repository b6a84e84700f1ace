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
			}
			// Init runs once, for a holder found in the scene as for one created here.
			instance.Init();
		}

		return instance;
	}

	void Awake()
	{
		// The holder survives scene loads so NextSceneName stays readable in the next scene.
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		// What Init started (bag and player data following the server) ends with the holder.
		if (instance == this)
		{
			Cleaner();
		}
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
