/*
 * Bobs the object up and back down on local Y forever, pausing at the top and resting at the
 * bottom.
 */
using DG.Tweening;
using UnityEngine;

public class MoveAndStay : MonoBehaviour
{
    #region Variable Define

    public float duration = 1;
    public float upStay = 0.2f;
    public float moveDuration = 1;

    public float height = 1;

    #endregion

    #region Unity Method

    void Start()
    {
        AscendAndStay();
    }

    private void AscendAndStay()
    {
        Sequence s = DOTween.Sequence();
        // The moves are relative offsets: height 1 and moveDuration 1 give 0.5 s up by 1, an
        // upStay hold, 0.5 s down, then duration at rest.
        s.Append(transform.DOLocalMoveY(height, moveDuration / 2).SetRelative().SetEase(Ease.OutQuad));

        s.AppendInterval(upStay);
        s.Append(transform.DOLocalMoveY(-height, moveDuration / 2).SetRelative().SetEase(Ease.OutQuad));
        s.AppendInterval(duration);
        s.SetLoops(-1);
    }

    #endregion
}
