/*
 * The prefabs and materials of the QQCMG game that the level and its screens create from: ball
 * skins and their trails, boss-level diamonds and their container, effects, the spotlight and the
 * floor materials; isTestLevel/testLevel pick a level to test. The first instance is kept across
 * the level scenes; later copies remove themselves.
 */
using UnityEngine;

public class PrefabManager_QQCMG : MonoBehaviour {
    public static PrefabManager_QQCMG _Instance;
    public GameObject[] ballSkinModel;
    public GameObject[] ballTails;
    public GameObject DiamondContainer;
    public GameObject diamondPrefab;
    public GameObject DiamondEff;
    public GameObject spotLightPreb;
    public GameObject liHuaPreb;
    public GameObject ResultEff;
    public Material[] floorMat;
    public bool isTestLevel;
    public int testLevel;

    void Awake() {
        if (_Instance != null && _Instance != this) {
            Destroy(gameObject);
            return;
        }
        _Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
