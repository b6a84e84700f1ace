/*
 * Scores and breaks a ring when the egg falls into a trigger whose parent holds that ring's
 * pieces. The egg is recognised by the name EggMove gives it in Start. OnTriggerEnter adds 1 to 4
 * points by the current combo m_breakForce. It then either wins the level on a victory-tagged
 * trigger or breaks the ring with RemoveItems or, at a combo of 3 or more, RemoveItemsWithColor.
 * Both walk the parent's children and hand each piece to DeleteChild, which blasts it loose and
 * destroys it shortly after.
 */
using DG.Tweening;
using UnityEngine;

//掉落的碎片处理监听
public class CliderListener : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (GameData.Instance.m_isGameOver)
        {
            return;
        }
        if (GameData.Instance.m_gameMode == GameData.GameMode.LevelMode)
        {
            if (collider.name == "Egg")
            {
                // m_breakForce rises by one per ring passed, and EggMove.setStartSpeed resets it
                // to 0 after a bounce. So a ring reached at combo 0 gives +1, at combo 2 gives +3,
                // and any combo of 3 or more is capped at +4.
                if (EggMove.Instance.m_breakForce == 0)
                {
                    GameControll.Instance.m_score += 1;
                    GameControll.Instance.CreatFlutter("+1");
                }
                else if (EggMove.Instance.m_breakForce == 1)
                {
                    GameControll.Instance.m_score += 2;
                    GameControll.Instance.CreatFlutter("+2");
                }
                else if (EggMove.Instance.m_breakForce == 2)
                {
                    GameControll.Instance.m_score += 3;
                    GameControll.Instance.CreatFlutter("+3");
                }
                else if (EggMove.Instance.m_breakForce >= 3)
                {
                    GameControll.Instance.m_score += 4;
                    GameControll.Instance.CreatFlutter("+4");
                }

                // A victory-tagged trigger ends the level instead of breaking its ring;
                // EggMove.FixedUpdate then freezes the egg whenever GameControll.m_isVictory is
                // true.
                if (transform.tag == "victory")
                {
                    ADManager.Instance.ShockPhone();
                    AudioManger.Instance.OncePlay("win", 1f);
                    GameControll.Instance.Victory();
                }

                else
                {
                    if (EggMove.Instance.m_breakForce >= 3)
                    {
                        RemoveItemsWithColor();
                    }
                    else
                    {
                        RemoveItems();
                    }
                    // The combo and stage counters rise here only while the egg's collider is
                    // solid; while it is a trigger (m_eggImpact above 0), EggTrriger does its own
                    // combo and stage counting for each piece it smashes.
                    if ((!EggMove.Instance.m_eggCollider.isTrigger))
                    {
                        EggMove.Instance.m_breakForce++;
                        GameData.Instance.m_maxStage++;
                        GameControll.Instance.m_curTarget++;
                        AudioManger.Instance.OncePlay("pass", 1f);
                    }
                }
            }

        }
        else if (GameData.Instance.m_gameMode == GameData.GameMode.EndlessMode)
        {
            if (collider.name == "Egg")
            {
                if (EggMove.Instance.m_breakForce == 0)
                {
                    EndlessGameCtrl.Instance.m_score += 1;
                    EndlessGameCtrl.Instance.CreatFlutter("+1");
                }
                else if (EggMove.Instance.m_breakForce == 1)
                {
                    EndlessGameCtrl.Instance.m_score += 2;
                    EndlessGameCtrl.Instance.CreatFlutter("+2");
                }
                else if (EggMove.Instance.m_breakForce == 2)
                {
                    EndlessGameCtrl.Instance.m_score += 3;
                    EndlessGameCtrl.Instance.CreatFlutter("+3");
                }
                else if (EggMove.Instance.m_breakForce >= 3)
                {
                    EndlessGameCtrl.Instance.m_score += 4;
                    EndlessGameCtrl.Instance.CreatFlutter("+4");
                }
                // Endless mode has no victory ring and, on a solid pass, raises only the combo,
                // not m_maxStage or a level target.
                if (EggMove.Instance.m_breakForce >= 3)
                {
                    RemoveItemsWithColor();
                }
                else
                {
                    RemoveItems();
                }
                if ((!EggMove.Instance.m_eggCollider.isTrigger))
                {
                    EggMove.Instance.m_breakForce++;
                    AudioManger.Instance.OncePlay("pass", 1f);
                }
            }
        }
    }

    //移除圆环方法
    private void RemoveItems()
    {
        Transform aimCylinder = transform.parent;

        Vector3 origin = aimCylinder.GetChild(0).position;
        
        // Destroy is deferred until the end of the frame and DeleteChild reparents only after a
        // delay, so childCount and the indices stay stable while this loop runs.
        for (int i = 0; i < aimCylinder.childCount; i++)
        {
            Transform child = aimCylinder.GetChild(i);
            if (child.name == "danger" || child.name == "sector" || child.name == "snag" || child.name == "star" || child.name == "gem")
            {

                if (child.name == "snag")
                {
                    for (int j = 0; j < child.childCount; j++)
                    {
                        Transform item = child.GetChild(j);
                        DeleteChild(item, origin);
                    }
                    // Detaching the snag's items keeps them alive when the snag itself is
                    // destroyed on the next line.
                    child.DetachChildren();
                    Destroy(child.gameObject);
                }
                else
                {
                    DeleteChild(child, origin);
                 }
               
            }
            else
            {
                // Any child without one of the five piece names is destroyed outright instead of
                // scattered.
                Destroy(child.gameObject);

            }
        }
    }

    //改变碎片颜色并移除圆环
    private void RemoveItemsWithColor()
    {
        // One colour is picked per ring, so every piece fades to the same colour over 0.2 s; the
        // int overload of Random.Range excludes its upper bound, keeping the index inside the
        // array.
        Color color = GameData.Instance.m_colorsDanger[Random.Range(0, GameData.Instance.m_colorsDanger.Length)]; 

        Transform aimCylinder = transform.parent;

        Vector3 origin = aimCylinder.GetChild(0).position;

        

        for (int i = 0; i < aimCylinder.childCount; i++)
        {
            Transform child = aimCylinder.GetChild(i);
            if (child.name == "danger" || child.name == "sector" || child.name == "snag" || child.name == "star" || child.name == "gem")
            {

                if(child.name == "snag")
                {
                    for (int j = 0; j < child.childCount; j++)
                    {
                        Transform item = child.GetChild(j);
                        item.GetComponent<Renderer>().material.DOColor(color, 0.2f);
                        DeleteChild(item, origin);
                    }
                    child.DetachChildren();
                    Destroy(child.gameObject);
                }
                else
                {
                    child.GetComponent<Renderer>().material.DOColor(color, 0.2f);
                    DeleteChild(child, origin);

                }
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }

    //删除圆环及其子物体
    private void DeleteChild(Transform child, Vector3 origin)
    {
        // Turns a piece into a free physics body: a Rigidbody is added when absent, and the blast
        // is centred m_breakPointY above the ring's first child, with force falling off across
        // m_bounceRadius.
        if (!child.GetComponent<Rigidbody>())
        {
            child.gameObject.AddComponent<Rigidbody>();
        }

        //给碎片物理刚体施加反弹力

        child.GetComponent<Rigidbody>().AddExplosionForce(GameData.Instance.m_bounceForce,
            new Vector3(origin.x, origin.y + GameData.Instance.m_breakPointY, origin.z),
            GameData.Instance.m_bounceRadius);

        //移到摄像机下并延时销毁
        DOTween.Sequence().AppendInterval(0.02f).OnComplete(() =>
        {
            // The callback runs 0.02 s after the call and destruction follows 0.3 s later, so a
            // piece lasts about 0.32 s; with its MeshCollider off it hits nothing in that time.
            var trans = GameObject.Find("GameCamera").transform;
            if (trans)
            {
                child.SetParent(trans);
                child.gameObject.GetComponent<MeshCollider>().enabled = false;
                if (child.gameObject)
                {
                    Destroy(child.gameObject, 0.3f);
                }
            }
        });
    }
}
