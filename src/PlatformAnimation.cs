/*
 * Loops a platform's movement with DOTween according to animationType; Horizontal and Lift both
 * start the same pause-and-swing shuttle along world X around the starting position, while the
 * other types start no tween.
 */
using DG.Tweening;
using UnityEngine;

public class PlatformAnimation : MonoBehaviour
{
    #region Variable Define

    public AnimationType animationType;
    public HorizontalMoveState hrMoveState;

    // 水平移动幅度
    public float range = 5;

    /// <summary>
    /// The pause at the centre before each swing; it occurs twice per loop.
    /// </summary>
    public float stayTime = 0.5f;

    /// <summary>
    /// The time for one full swing out and back; each leg takes half of it.
    /// </summary>
    public float sideMoveTime = 1.2f;

    public float duration = 0.8f;
    public float xOffset = 0;
    public float yOffset = 0;
    public float zOffset = 0;

    #endregion

    #region Unity Method

    private void Start()
    {
        switch (animationType)
        {
            case AnimationType.Horizontal:
                PlatfomMoveHorizontal();
                break;

            case AnimationType.Vertical:
                VerticalMoveAni();
                break;

            case AnimationType.Lift:
                PlatfomMoveHorizontal();
                break;

            case AnimationType.Rotator:
                break;

            default:
                break;
        }
    }



    #endregion

    #region Private Method

    // 打开平台水平移动
    private void PlatfomMoveHorizontal()
    {
        // A relative move of 0 acts as a pause of stayTime. With the defaults: hold 0.5 s, right 5
        // over 0.6 s, back over 0.6 s, hold 0.5 s, then left 5 and back, for 3.4 s per loop.
        Sequence s = DOTween.Sequence();
        // 停滞
        s.Append(transform.DOMoveX(0, stayTime).SetRelative());
        // 向右移动
        s.Append(transform.DOMoveX(range, sideMoveTime / 2).SetRelative());
        // 向左
        s.Append(transform.DOMoveX(-range, sideMoveTime / 2).SetRelative());
        // 停滞
        s.Append(transform.DOMoveX(0, stayTime).SetRelative());
        // 向左移动
        s.Append(transform.DOMoveX(-range, sideMoveTime / 2).SetRelative());
        // 向右
        s.Append(transform.DOMoveX(range, sideMoveTime / 2).SetRelative());
        // -1 repeats the sequence without end; the moves in each loop sum to zero, so it ends at
        // the starting X and no drift builds up.
        s.SetLoops(-1);
    }

    // 跷跷板动画
    private void LiftImitationAni()
    {
        Sequence s = DOTween.Sequence();
        s.Append(transform.DOMoveZ(zOffset, duration).SetRelative().SetEase(Ease.Linear));
        s.Join(transform.DOMoveY(yOffset, duration).SetRelative().SetEase(Ease.Linear));
        s.Join(transform.DOMoveX(xOffset, duration).SetRelative().SetEase(Ease.Linear));
        s.SetLoops(-1);
    }

    // 垂直移动动画
    private void VerticalMoveAni()
    {
    }


    #endregion
}
