/*
 * Rotates the object forever at a steady speed with DOTween, turning 90 degrees every duration
 * seconds: around Z for UI and around Y otherwise.
 */
using UnityEngine;
using DG.Tweening;

public class DoNotEffectedRotate : MonoBehaviour {

    public float duration;
    public bool isUI;
    public bool isEffectedByTimeScale = true;
    // Use this for initialization
    void Start () {
        if (isUI)
        {
            // SetUpdate(true) runs the tween on unscaled time, so the default value true keeps it
            // turning while the game is paused. Incremental loops add another 90 degrees each
            // time.
            transform.DOLocalRotate(new Vector3(0, 0, -90), duration).SetLoops(-1, LoopType.Incremental).SetUpdate(isEffectedByTimeScale).SetEase(Ease.Linear);
        }
        else
        {
            transform.DOLocalRotate(new Vector3(0, 90, 0), duration).SetLoops(-1, LoopType.Incremental).SetUpdate(isEffectedByTimeScale).SetEase(Ease.Linear);
        }
    }

}
