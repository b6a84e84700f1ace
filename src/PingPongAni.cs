/*
 * Moves the object back and forth along one world axis chosen by moveDir, forever; only X, Y and Z
 * start a tween.
 */
using DG.Tweening;
using UnityEngine;

public class PingPongAni : MonoBehaviour
{
    #region Variable Define

    public MoveDir moveDir;
    public float duration;
    public float range;
    #endregion

    #region Unity Method

    /// <summary>
    /// Start runs when the component is first enabled, so a disabled instance waits until something
    /// such as PingPongAniManager enables it.
    /// </summary>
    void Start()
    {
        switch (moveDir)
        {
            case MoveDir.X:
                XPingPongMove();
                break;

            case MoveDir.Y:
                YPingPongMove();
                break;

            case MoveDir.Z:
                ZPingPongMove();
                break;

            default:
                break;
        }
    }

    private void XPingPongMove()
    {
        Sequence s = DOTween.Sequence();
        // The moves are relative and linear: with range 2 and duration 1 the object goes +2 in 0.5
        // s and back in 0.5 s, ending each loop where it began.
        s.Append(transform.DOMoveX(range, duration / 2).SetRelative().SetEase(Ease.Linear));
        s.Append(transform.DOMoveX(-range, duration / 2).SetRelative().SetEase(Ease.Linear));
        s.SetLoops(-1);
    }

    private void YPingPongMove()
    {
        Sequence s = DOTween.Sequence();
        s.Append(transform.DOMoveY(range, duration / 2).SetRelative().SetEase(Ease.Linear));
        s.Append(transform.DOMoveY(-range, duration / 2).SetRelative().SetEase(Ease.Linear));
        s.SetLoops(-1);
    }

    private void ZPingPongMove()
    {
        Sequence s = DOTween.Sequence();
        s.Append(transform.DOMoveZ(range, duration / 2).SetRelative().SetEase(Ease.Linear));
        s.Append(transform.DOMoveZ(-range, duration / 2).SetRelative().SetEase(Ease.Linear));
        s.SetLoops(-1);
    }
    #endregion
}
