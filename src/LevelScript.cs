/*
 * Runs a level as steps, each a tower and a rotating ring, with field i as the current step. Start
 * and SpawnLevel enable that tower's pieces, set GameManager's destroy counters, and run a
 * LeanTween sequence. The sequence raises the tower, lifts the ring, then recolours it and lets
 * play resume. LateUpdate watches the tower: once it is empty and the counter is at or below zero,
 * it either completes the level or starts MovePlayer.Move. Move sets ReachedNext so the next step
 * is spawned, and GetStops caches the ring's stops in objs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelScript : MonoBehaviour
{
    public bool Finished;
    // All The Steps in current level
    public GameObject[] Towers;
    public PlayerController playerControl;
    public Transform[] Positions;
    // The Rotating Rings
    public GameObject[] RotatingRings;
    public bool ReachedNext;
    public int i;
    public int StepsInLevel;
    public MeshRenderer[] ringMaterials;

    public Color FinalColor;
    public Treasure TreasureScript;
    public GameObject ConfetiEffect;
    public GameObject yanhuaEffect;

    public List<Vector2> RingToActivate = new List<Vector2>(4);

    public List<GameObject> objs = new List<GameObject>();

    void Awake()
    {
        foreach (GameObject B in Towers)
        {
            //To reset the position OF All Towers to "0.5f" during Awake phase in all instances
            B.transform.localPosition = new Vector3(0, .5f, 0);
        }
    }

    void Start()
    {
      
        Input.multiTouchEnabled = false;

        // To Disable colliders of all cubes except the last cube of each tower
        for (int i = 0; i < Towers.Length; i++)
        {
            for (int c = 0; c < Towers[i].transform.childCount - 1; c++)
            {
                Towers[i].transform.GetChild(c).GetComponent<Collider>().enabled = false;
            }
        }
        RingToActivate.Clear();
        // TO get " lenght OF total tower in level into variable"
        StepsInLevel = Towers.Length;
        // This reads the field i, since the loop variable above is out of scope. A tower with 5
        // children gives 4 to destroy and a total of 5, and colliders on children 0 to 3 are
        // enabled.
        GameManager._gameManager.CurrentObstaclestoDestroy = Towers[i].transform.childCount - 1;
        GameManager._gameManager.CurrentTotalDestroy = GameManager._gameManager.CurrentObstaclestoDestroy + 1;
        for (int i = 0; i < Towers[this.i].transform.childCount - 1; i++)
        {
            Towers[this.i].transform.GetChild(i).GetComponent<Collider>().enabled = true;
        }
        LTSeq seq = LeanTween.sequence(true);
        // This code is to move the obstcales from ground to final position
        seq.append(LeanTween.moveY(Towers[this.i], Towers[this.i].transform.localPosition.y +
       Towers[this.i].transform.childCount - 1, 2f).setEaseInSine());
        // This is to move the rotatingrings  after movement of obstacles
        seq.append(LeanTween.moveLocalY(RotatingRings[i], RotatingRings[i].transform.localPosition.y + .006f, 1f).setEaseOutQuad());
        //This is to change color to white after the mvoement of obstcales and the turning of rotating rings
        seq.append(() =>
        {
            // This runs only after both tweens finish, so firing stays off until the tower and
            // ring are in place. Each ring renderer needs at least three materials for slots 0 and
            // 2.
            ringMaterials[i].materials[0].color = FinalColor;
            ringMaterials[i].materials[2].color = FinalColor;
            GameManager._gameManager.GameStarted = true;
            GameManager._gameManager.CanFire = true;
            if (GameManager.isMouseDown)
            {
                StartCoroutine(GameUI._Instance.OpenSound());
            }
        });
        // After 0.5 s, GameManager caches the local positions of the choosedPlayer and Player
        // objects and a reference to Player.
        StartCoroutine(getPlayerPos());
        GetStops();
        // ringsNum becomes the number of stops on the current ring.
        GameManager.ringsNum = objs.Count;
    }
    private IEnumerator getPlayerPos()
    {
        yield return new WaitForSeconds(0.5f);
        GameManager.playerPos = GameObject.Find("choosedPlayer").transform.localPosition;
        GameManager.playerCamerar = GameObject.Find("Player");
        GameManager.playerCamerarPos = GameObject.Find("Player").transform.localPosition;
    }
    private void LateUpdate()
    {
        if (!GameManager._gameManager.LevelComplere)
        {
            // On the final step, once one child remains, the ring and timer image are hidden and
            // hasPower is set. This repeats every frame while the condition holds.
            if (i == FindObjectOfType<LevelScript>().StepsInLevel - 1 && Towers[i].transform.childCount == 1)
            {
                RotatingRings[i].SetActive(false);
                PlayerController._instance.TimeImage.gameObject.SetActive(false);
                GameManager.hasPower = true;
            }
            // Finished keeps the non-final branch from starting another move on later frames while
            // the player travels.
            if (Towers[i].transform.childCount == 0 && !Finished && GameManager._gameManager.CurrentObstaclestoDestroy <= 0)
            {
                ringMaterials[i].materials[0].color = Color.white;
                ringMaterials[i].materials[2].color = Color.white;
                if (i == FindObjectOfType<LevelScript>().StepsInLevel - 1)
                {
                    if (Towers[i].transform.childCount == 0)
                    {
                        Debug.Log("Level Complete");
                        // delayLevelComplere sets LevelComplere after one second, and that flag
                        // stops this whole method from running.
                        StartCoroutine(delayLevelComplere());
                        playerControl.BossLevel.SetActive(false);
                        GameManager._gameManager.GameStarted = false;
                    }
                }
                else
                {
                    Finished = true;
                    if (RotatingRings[i] != null)
                    {
                        RotatingRings[i].SetActive(false);
                    }

                    // MovePlayer.Move waits one second, moves the player, then sets ReachedNext,
                    // which the block below handles on a later frame.
                    StartCoroutine(FindObjectOfType<MovePlayer>().Move(1));
                    ringMaterials[i].material.color = Color.white;
                }
            }


            if (ReachedNext)
            {
                ReachedNext = false;
                Finished = false;
                // i advances before SpawnLevel(i), so the new step is set up. After the first
                // advance, totalTowersNum becomes 2.
                i++;
                SpawnLevel(i);
                GameManager.totalTowersNum = i + 1;
            }
        }
    }
    void GetStops()
    {
        objs.Clear();
        // Takes the current ring's second child (GetChild(1)) and lists its children. The sort
        // below orders them ascending by local Y Euler angle, which BulletScript.GetStops relies
        // on for its neighbour walk.
        for (int i = 0; i < FindObjectOfType<LevelScript>().RotatingRings[FindObjectOfType<LevelScript>().i].transform.GetChild(1).childCount; i++)
        {
            objs.Add(FindObjectOfType<LevelScript>().RotatingRings[FindObjectOfType<LevelScript>().i].transform.GetChild(1).GetChild(i).gameObject);
        }
        objs.Sort((GameObject x, GameObject y) => { return x.transform.localEulerAngles.y.CompareTo(y.transform.localEulerAngles.y); });
    }
    IEnumerator delayLevelComplere()
    {
        yield return new WaitForSeconds(1);
        GameManager._gameManager.LevelComplere = true;

    }
    void SpawnLevel(int index)
    {
        GameManager._gameManager.GameStarted = false;
        StartCoroutine(getPlayerPos());
        // An index past the last step skips tower setup, but objs and ringsNum are still
        // refreshed.
        if (index < StepsInLevel)
        {
            GameManager._gameManager.CurrentObstaclestoDestroy = Towers[index].transform.childCount - 1;
            GameManager._gameManager.CurrentTotalDestroy = GameManager._gameManager.CurrentObstaclestoDestroy + 1;
            for (int i = 0; i < Towers[index].transform.childCount - 1; i++)
            {
                Towers[index].transform.GetChild(i).GetComponent<Collider>().enabled = true;
            }

            LTSeq seq = LeanTween.sequence(true);

            // This code is to move the obstcales from ground to final position
            seq.append(LeanTween.moveY(Towers[index], Towers[index].transform.localPosition.y +
           Towers[index].transform.childCount - 1, 2f).setEaseOutQuad());
            // This is to move the rotatingrings  after movement of obstacles
            seq.append(LeanTween.moveLocalY(RotatingRings[index], RotatingRings[index].transform.localPosition.y + .006f, 1f).setEaseInSine());
            //This is to change color to white after the mvoement of obstcales and the turning of rotating rings
            seq.append(() =>
            {

                // CanFire comes back through Invoke 0.01 s after the sequence ends.
                // MovePlayer.Move cleared it before moving the player.
                Invoke("Change", 0.01f);
                ringMaterials[i].materials[0].color = FinalColor;
                ringMaterials[i].materials[2].color = FinalColor;
               
                    GameManager._gameManager.GameStarted = true;
                if (GameManager.isMouseDown)
                {
                    StartCoroutine(GameUI._Instance.OpenSound());
                }
            });
            // On the final step, treasure health joins the count, so every treasure hit is needed
            // to finish. For example, 3 pieces plus health 5 gives 8 and a total of 9.
            if (i == FindObjectOfType<LevelScript>().StepsInLevel - 1)
            {
                GameManager._gameManager.CurrentObstaclestoDestroy += TreasureScript.TreasureHealth;
                GameManager._gameManager.CurrentTotalDestroy = GameManager._gameManager.CurrentObstaclestoDestroy + 1;
            }
        }
        GetStops();
        GameManager.ringsNum = objs.Count;
    }
    void Change()
    {
        GameManager._gameManager.CanFire = true;
    }
}
