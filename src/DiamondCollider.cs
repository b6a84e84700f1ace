/*
 * When an object named "box" touches this diamond, it plays the pickup sound and spawns the "bao"
 * prefab (loaded in Start) at the diamond's position. It then increments the shared diamond count,
 * saves it to PlayerPrefs and dispatches "DiamondText" so the counter refreshes.
 */
using UnityEngine;

public class DiamondCollider : MonoBehaviour
{
    private GameObject game;
    private GameObject bao;
    private bool collected;
    void Start()
    {
        bao = Resources.Load<GameObject>("bao");
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "box" && !collected)
        {
            collected = true;
            SaveBallAudio.Instance.PlayAudioDiamond();
            Debug.Log("kkkkk" + other.name);
            game = gameObject;
            GameObject ba = Instantiate(bao) as GameObject;
            ba.transform.position = gameObject.transform.position;
            // Hides the diamond after 0.2 s so the burst effect appears first; a second contact
            // within that window is ignored.
            Invoke("SetActive", 0.2f);
            SaveDataManager.Instance.DiamondNum++;
            EventManager.GetInstance.DispatchEvent("DiamondText", null);
            PlayerPrefs.SetInt("SaveDiamondNum", SaveDataManager.Instance.DiamondNum);
        }
    }
    private void SetActive()
    {
        // Clearing the flag lets the diamond be collected again if it is later re-enabled.
        collected = false;
        game.SetActive(false);
    }
}
