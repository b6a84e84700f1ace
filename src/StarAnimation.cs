/*
 * Flies a star from a start point out to a random point within startCircleDistance of it, then on
 * to a goal, and destroys the star at the end. The outward move eases out over 0.35 s and the move
 * to the goal takes 0.25 s. OnComplete fires just before Destroy, so each instance plays only
 * once.
 */
using UnityEngine;

using DG.Tweening;

public class StarAnimation : MonoBehaviour
{
    [SerializeField]
    private float startCircleDistance = 100f;

    public event System.Action OnComplete;

    public void Play(Vector3 start, Vector3 goal)
    {
        base.transform.position = start;
        Vector2 startCirclePos = Random.insideUnitCircle * startCircleDistance;
        transform
            .DOLocalMove(start + new Vector3(startCirclePos.x, startCirclePos.y), 0.35f)
            .SetEase(Ease.OutQuint)
            .OnComplete(() => {
                transform.DOLocalMove(goal, 0.25f)
                    .OnComplete(() => {
                        OnComplete?.Invoke();
                        Destroy(gameObject);
                    });
            });
    }

    public void PlayLocal(Vector3 start, Vector3 goal)
    {
        base.transform.localPosition = start;
        Vector2 startCirclePos = Random.insideUnitCircle * startCircleDistance;
        // SetRelative adds the random offset to the localPosition just set to start, so start is
        // not added to the target as it is in Play.
        transform
            .DOLocalMove(new Vector3(startCirclePos.x, startCirclePos.y), 0.35f)
            .SetRelative()
            .SetEase(Ease.OutQuint)
            .OnComplete(() => {
                transform.DOLocalMove(goal, 0.25f)
                    .OnComplete(() => {
                        OnComplete?.Invoke();
                        Destroy(gameObject);
                    });
            });
    }
}
