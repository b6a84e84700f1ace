/*
 * Drives one stage's floor during a match. Init collects the breakable floor pieces, and Reset
 * restores scale, pieces, colours and timers. Each frame FieldManager calls either UpdateStatus,
 * which shrinks the whole field on X and Z, or UpdateStatusForBreak, which drops pieces one at a
 * time at even intervals across a play period. Each break runs as a coroutine stored in coroutines
 * so that Reset can stop it, so Init must run before Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Field : MonoBehaviour
{
    [SerializeField]
    Transform SpawnPointParent;

    public Transform[] SpawnPoints
    {
        get
        {
            // Built lazily on first read from the spawn-point parent's children, in child order,
            // then cached; children added later are not picked up.
            if (spawnPoints == null)
            {
                int length = SpawnPointParent.childCount;

                spawnPoints = new Transform[length];

                for (int i = 0; i < length; i++)
                {
                    spawnPoints[i] = SpawnPointParent.GetChild(i);
                }
            }
            return spawnPoints;
        }
    }

    [SerializeField]
    Transform BreakablePartParent;

    List<Transform> BreakableParts = new List<Transform>();

    float timer;

    int currentIndex;

    float breakPerTime;

    Coroutine[] coroutines;

    Transform[] spawnPoints;

    public void Init()
    {
        //最下層は壊れないように設定
        for (int i = BreakablePartParent.childCount - 1; i > 0; i--)
        {
            BreakableParts.Add(BreakablePartParent.GetChild(i));
        }

        // Sized by the full child count, one slot more than there are breakable parts.
        coroutines = new Coroutine[BreakablePartParent.childCount];
    }

    public void Reset()
    {
        transform.localScale = Vector3.one;

        foreach (var part in BreakableParts)
        {
            part.localPosition = Vector3.zero;

            part.localRotation = Quaternion.identity;

            foreach (var mat in part.GetComponent<MeshRenderer>().materials)
            {
                mat.color = Color.white;
            }
        }

        timer = 0f;

        // Example: a 60 s play with 12 parts gives 5 s per part.
        breakPerTime = FieldManager.Instance.TimeofOnePlay / BreakableParts.Count;

        //コルーチンを止める
        for(int i =0; i < coroutines.Length; i++)
        {
            if (coroutines[i] != null)
            {
                StopCoroutine(coroutines[i]);
                coroutines[i] = null;
            }
        }

        currentIndex = 0;

    }

    public void UpdateStatus()
    {
        // Shrinking stops once X scale falls below 0.25; X and Z fall together, so this also
        // bounds Z.
        if (transform.localScale.x < 0.25f)
        {
            return;
        }


        //◆　大きさで行動範囲を縮小
        transform.localScale -= new Vector3(1f, 0f, 1f) / FieldManager.Instance.TimeofOnePlay * Time.deltaTime;
    }

    //◆　追加メソッド　floar床を壊す演出を作るプログラム
    public void UpdateStatusForBreak()
    {

        timer += Time.deltaTime;

        // ブロックの数 = 全体時間(44)  現在時間 ÷ ブロックの数　わかりやすく言うと、一つのブロックが壊れるタイミングで　現在何番目のブロックか   それを整数化　現在の床のインデックスとは違う場合で処理を行う
        //一つの床が壊れる時間
        int index = Mathf.FloorToInt(timer / breakPerTime);

        // After the last interval, index exceeds the part count, so no further breaks start and
        // currentIndex keeps its last value.
        if (index > BreakableParts.Count)
        {
            return;
        }

        // A break starts only when index rises, and only for part index − 1. If one long frame
        // skips several intervals, only the newest part starts breaking.
        if (index > currentIndex)
        {
            //一定時間がたったので床を壊す

            //追加　コルーチン処理
            coroutines[index - 1] = StartCoroutine(BreakPart(index - 1));
        }


        currentIndex = index;

    }

    //コルーチン処理　床を壊す演出
    IEnumerator BreakPart(int idx)
    {
        //　強調するために、色を変える
        var part = BreakableParts[idx].GetComponent<MeshRenderer>();

        // The part flashes red-grey and back twice, 0.6 s per step and 2.4 s in all, before it
        // drops; it needs at least two materials.
        part.materials[0].DOColor(Color.red + Color.gray, 0.6f);
        part.materials[1].DOColor(Color.red + Color.gray, 0.6f);

        yield return new WaitForSeconds(0.6f);

        //　色を戻す
        part.materials[0].DOColor(Color.white, 0.6f);
        part.materials[1].DOColor(Color.white, 0.6f);

        yield return new WaitForSeconds(0.6f);

        part.materials[0].DOColor(Color.red + Color.gray, 0.6f);
        part.materials[1].DOColor(Color.red + Color.gray, 0.6f);

        yield return new WaitForSeconds(0.6f);

        part.materials[0].DOColor(Color.white, 0.6f);
        part.materials[1].DOColor(Color.white, 0.6f);

        yield return new WaitForSeconds(0.6f);
        //　床を落とす

        BreakableParts[idx].DOMoveY(-20f, 4f).SetEase(Ease.InQuad);

        // The slot is cleared so Reset does not try to stop a coroutine that has finished.
        coroutines[idx] = null;
    }
}
