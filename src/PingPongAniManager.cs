/*
 * Enables each PingPongAni in aniSet in turn, so their looping tweens start staggered.
 */
using System.Collections;
using UnityEngine;

public class PingPongAniManager : MonoBehaviour
{
    #region Variable Define

    public PingPongAni[] aniSet;
    public float interval = 0.1f;
    #endregion

    #region Unity Method

    private IEnumerator Start()
    {
        for (int i = 0; i < aniSet.Length; i++)
        {
            // The waits add up: with interval 0.1, the elements are enabled at 0, 0.1, 0.3 and 0.6
            // s.
            yield return new WaitForSeconds(interval * i);
            aniSet[i].enabled = true;
        }
    }

    #endregion
}
