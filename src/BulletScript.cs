/*
 * Drives a fired bullet. It removes itself three seconds after spawning. On a trigger hit it
 * updates GameManager counters, the score UI and PlayerPrefs totals, and on obstacles and treasure
 * it destroys itself. An obstacle hit spawns the player's jianshePrefab effect in one of five
 * colours and hands the piece to ObstacleDestroy. On a solid collision with an object whose name
 * contains "Stop", a super bullet adds StopDestroy to that object's parent. A normal bullet
 * instead ends play and starts the fail flow while GameManager.isEnterStop is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class BulletScript : MonoBehaviour
{
    public bool isSuperBullet;

    /// <summary>
    /// Unity runs a Start that returns IEnumerator as a coroutine. The bullet is destroyed after
    /// three seconds whether or not it hit anything.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        Destroy(this.gameObject);
    }
    IEnumerator DestroyGameobj()
    {
        yield return new WaitForSeconds(0.9f);

        Destroy(this.gameObject);
    }
    /// <summary>
    /// A diamond adds one to the saved Gem and diamondNum counts and to the session score. It
    /// refreshes both readouts, then removes the diamond and the bullet.
    /// </summary>
    private void collideDiamond(Collider incoming)
    {
        // Sound is optional here: play is skipped when there is no SoundManager instance.
        if (SoundManager._soundManager)
        {
            SoundManager._soundManager.play("Diamond");
        }
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first diamond stores 1.
        PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem") + 1);
        GameManager.score = GameManager.score + 1;
        GameUI._Instance.showScore();
        PlayerPrefs.SetInt("diamondNum", PlayerPrefs.GetInt("diamondNum") + 1);
        GameUI._Instance.showDiamondNum();
        Destroy(incoming.gameObject);
        Destroy(this.gameObject);
    }

    private void createJianShen()
    {
        // The effect is placed 2 units below the bullet on world Z. It is tipped -90 on X and
        // turned to the Player object's Y angle.
        GameObject scham = Instantiate(FindObjectOfType<PlayerController>().jianshePrefab, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 2f), Quaternion.Euler(new Vector3(-90, GameObject.Find("Player").transform.localEulerAngles.y, 0)));
        // The integer overload of Random.Range excludes its upper bound, so index is 0 to 4 and
        // every case below can be chosen.
        int index = Random.Range(0, 5);
        switch (index)
        {
            case 0:
                scham.transform.GetComponent<ParticleSystem>().startColor = new Color(0, 184/255f, 248/255f,1);
                break;
            case 1:
                scham.transform.GetComponent<ParticleSystem>().startColor = new Color(61 / 255f, 241 / 255f, 98 / 255f,1);
                break;
            case 2:
                scham.transform.GetComponent<ParticleSystem>().startColor = new Color(241 / 255f, 56 / 255f, 150 / 255f,1);
                break;
            case 3:
                scham.transform.GetComponent<ParticleSystem>().startColor = new Color(169 / 255f, 67 / 255f, 234 / 255f, 1);
                break;
            case 4:
                scham.transform.GetComponent<ParticleSystem>().startColor = new Color(243 / 255f, 59 / 255f, 138 / 255f, 1);
                break;
        }
    }
    void OnTriggerEnter(Collider incoming)
    {
        // This is set before any name check, so a super bullet marks its collision type as 1
        // (Obstacle) on every trigger it enters.
        if (isSuperBullet)
        {
            GameManager.SuperCollisionType = 1;
        }
        if (incoming.name.Contains("Obstacle"))
        {
            createJianShen();
            // The obstacle's parent is tweened down one unit in 0.004 s, while the hit piece is
            // lifted one unit before it fades.
            LeanTween.moveLocalY(incoming.transform.parent.gameObject, incoming.transform.parent.transform.position.y - 1f, 0.004f).setEaseInSine();
            incoming.transform.position = incoming.transform.position + new Vector3(0, 1, 0);
            // AddComponent runs ObstacleDestroy.OnEnable at once, which detaches the piece and
            // swaps its shader. Its Start then fades and destroys it.
            incoming.gameObject.AddComponent<ObstacleDestroy>();
            // CurrentObstaclestoDestroy falls with each hit. LevelScript.LateUpdate treats the
            // step as cleared once it is at or below zero and the tower has no children.
            GameManager._gameManager.ObstaclesDestroyed++;
            GameManager._gameManager.CurrentObstaclestoDestroy--;
            GameManager._gameManager.CurrentTotalDestroy--;
            GameManager.score = GameManager.score + 1;
            GameUI._Instance.showScore();
            PlayerPrefs.SetInt("Shots", PlayerPrefs.GetInt("Shots") + 1);
            incoming.transform.parent = null;
            Destroy(this.gameObject);


        }
        // These name checks are separate ifs, not else-ifs, so a name matching several words runs
        // each matching branch.
        if (incoming.name.Contains("Diamond"))
        {
            collideDiamond(incoming);
            // Diamonds lower CurrentTotalDestroy but not CurrentObstaclestoDestroy, so they never
            // count toward clearing a step.
            GameManager._gameManager.CurrentTotalDestroy--;
        }
        // Each treasure hit spawns a RedYelloBox at the treasure's pose and lowers TreasureHealth
        // by one. On the final step LevelScript adds TreasureHealth to CurrentObstaclestoDestroy,
        // so these hits count toward finishing it.
        if (incoming.name.Contains("Treasure"))
        {
            Instantiate(GameManager._gameManager.RedYelloBox, incoming.transform.position, incoming.transform.rotation);
            GameManager._gameManager.CurrentObstaclestoDestroy--;
            GameManager._gameManager.CurrentTotalDestroy--;
            incoming.GetComponent<Treasure>().TreasureHealth--;
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Lists the children of the current ring's second child and sorts them by local Y angle. It
    /// finds the incoming object by exact angle, then walks down and up from there. Each entry
    /// within 20 degrees of the last one accepted is collected, and every collected object gets a
    /// StopDestroy.
    /// </summary>
    private void GetStops1(GameObject incoming)
    {
        Debug.Log("kkkkk" + FindObjectOfType<LevelScript>().i);
        int index = 0;
        List<GameObject> AllBengbengObj = new List<GameObject>();
        AllBengbengObj.Clear();
        for (int i = 0; i < FindObjectOfType<LevelScript>().RotatingRings[FindObjectOfType<LevelScript>().i].transform.GetChild(1).childCount; i++)
        {
            AllBengbengObj.Add(FindObjectOfType<LevelScript>().RotatingRings[FindObjectOfType<LevelScript>().i].transform.GetChild(1).GetChild(i).gameObject);

        }
        AllBengbengObj.Sort((GameObject x, GameObject y) => { return x.transform.localEulerAngles.y.CompareTo(y.transform.localEulerAngles.y); });
        for (int i = 0; i < AllBengbengObj.Count; i++)
        {
            // If no angle matches, index stays 0 and both walks start from the lowest angle.
            if (AllBengbengObj[i].transform.localEulerAngles.y == incoming.transform.localEulerAngles.y)
            {
                index = i;
                break;
            }
        }
        List<GameObject> BengbengObj = new List<GameObject>();
        BengbengObj.Clear();
        GameObject lastObj = incoming.gameObject;
        GameObject nextObj = incoming.gameObject;
        // Because the list is sorted, once a gap exceeds 20 degrees every further entry fails too.
        // With angles 0, 15, 30, 60 and the incoming object at 30, the group is 30, 15 and 0,
        // while 60 is left out.
        for (int i = index; i >= 0; i--)
        {
            if (AllBengbengObj[i].transform.localEulerAngles.y - lastObj.transform.localEulerAngles.y > -20)
            {
                BengbengObj.Add(AllBengbengObj[i]);
                lastObj = AllBengbengObj[i];
            }
        }
        for (int i = index; i < AllBengbengObj.Count; i++)
        {
            if (AllBengbengObj[i].transform.localEulerAngles.y - nextObj.transform.localEulerAngles.y < 20)
            {
                BengbengObj.Add(AllBengbengObj[i]);
                nextObj = AllBengbengObj[i];
            }
        }
        BengbengObj.Add(incoming.gameObject);
        foreach (GameObject obj in BengbengObj)
        {
            obj.AddComponent<StopDestroy>();
        }
    }

    /// <summary>
    /// Does the same neighbour walk over LevelScript.objs, which LevelScript.GetStops has already
    /// sorted by angle. It also removes each collected object and the incoming one from that list.
    /// </summary>
    private void GetStops(GameObject incoming)
    {
        int index = 0;
        for (int i = 0; i < FindObjectOfType<LevelScript>().objs.Count; i++)
        {
            if (FindObjectOfType<LevelScript>().objs[i].transform.localEulerAngles.y == incoming.transform.localEulerAngles.y)
            {
                index = i;
                break;
            }
        }
        List<GameObject> BengbengObj = new List<GameObject>();
        BengbengObj.Clear();
        GameObject lastObj = incoming.gameObject;
        GameObject nextObj = incoming.gameObject;
        for (int i = index; i >= 0; i--)
        {
            if (FindObjectOfType<LevelScript>().objs[i].transform.localEulerAngles.y - lastObj.transform.localEulerAngles.y > -20)
            {
                BengbengObj.Add(FindObjectOfType<LevelScript>().objs[i]);
                lastObj = FindObjectOfType<LevelScript>().objs[i];
                // Removing at i while counting down leaves the lower indices unchanged, so the
                // downward walk still sees every remaining entry.
                FindObjectOfType<LevelScript>().objs.RemoveAt(i);
            }
        }
        for (int i = index; i < FindObjectOfType<LevelScript>().objs.Count; i++)
        {
            if (FindObjectOfType<LevelScript>().objs[i].transform.localEulerAngles.y - nextObj.transform.localEulerAngles.y < 20)
            {
                BengbengObj.Add(FindObjectOfType<LevelScript>().objs[i]);
                nextObj = FindObjectOfType<LevelScript>().objs[i];
                FindObjectOfType<LevelScript>().objs.RemoveAt(i);
            }
        }
        BengbengObj.Add(incoming.gameObject);
        FindObjectOfType<LevelScript>().objs.Remove(incoming.gameObject);
        foreach (GameObject obj in BengbengObj)
        {
            obj.AddComponent<StopDestroy>();
        }
    }
    void OnCollisionEnter(Collision incoming)
    {
        if (isSuperBullet)
        {
            // A super bullet reacts only to Stop objects. It records type 2 (STOP), gives the
            // Stop's parent a StopDestroy, and removes itself.
            if (incoming.collider.name.Contains("Stop"))
            {
                GameManager.SuperCollisionType = 2;
                incoming.collider.transform.parent.gameObject.transform.gameObject.AddComponent<StopDestroy>();
                Destroy(gameObject);
            }
        }
        else
        {
            if (incoming.collider.name.Contains("Stop"))
            {
                // A normal bullet hitting a Stop ends play: GameStarted and isMouseDown are
                // cleared and the shotLong sound is stopped.
                GameManager._gameManager.GameStarted = false;
                GameManager.isMouseDown = false;
                if (SoundManager._soundManager)
                {
                    SoundManager._soundManager.stop("shotLong");
                }

                // Only a hit made while isEnterStop is false starts the fail flow. Later hits
                // still play the Fail sound.
                if (!GameManager.isEnterStop)
                {
                    GameManager.isEnterStop = true;

                    // While CanRebirth is set, the level_fail_mfzs ad is checked instead of
                    // showing FailUI_FallBall directly.
                    if (GameManager.CanRebirth)
                    {
                        ADManager.Instance.IsAdReady("level_fail_mfzs");
                    }
                    else
                    {
                        FailUI_FallBall._Instance.show();
                    }
                }
                if (SoundManager._soundManager)
                {
                    SoundManager._soundManager.play("Fail");
                }
            }
        }
       

    }
    /// <summary>
    /// Clearing the flag lets the next Stop hit start the fail flow again.
    /// </summary>
    private void closeStopEnter()
    {
        GameManager.isEnterStop = false;
    }
}
