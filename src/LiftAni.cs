/*
 * Moves the object by the three offsets in one straight line over duration, with all axes tweened
 * together through Join, and repeats forever.
 */
using UnityEngine;
using DG.Tweening;

public class LiftAni : MonoBehaviour {

    public float xOffset;
    public float yOffset;
    public float zOffset;
    public float duration = 0.8f;

    // Use this for initialization
    void Start () {
        var seq = DOTween.Sequence();
        seq.Append(transform.DOLocalMoveZ(zOffset, duration).SetRelative().SetEase(Ease.Linear));
        seq.Join(transform.DOLocalMoveY(yOffset, duration).SetRelative().SetEase(Ease.Linear));
        seq.Join(transform.DOLocalMoveX(xOffset, duration).SetRelative().SetEase(Ease.Linear));
        // Restart jumps back to the starting position each loop, so the object repeats the same
        // lift instead of climbing further.
        seq.SetLoops(-1, LoopType.Restart);
    }

}
