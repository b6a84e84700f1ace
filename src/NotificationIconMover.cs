/*
 * Makes an icon pulse for as long as its object stays enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NotificationIconMover : MonoBehaviour
{
    private void OnEnable()
    {
        transform.localScale = Vector3.one;
        StartCoroutine(Animation());
    }

    private IEnumerator Animation()
    {
        while (true)
        {
            // One cycle lasts 3.6 seconds: grow to 1.4 over 0.6 s, bounce back to 1 over 1 s, then
            // rest about 2 s before repeating.
            transform.DOScale(1.4f, 0.6f).SetEase(Ease.OutQuad);
            yield return new WaitForSeconds(0.6f);
            transform.DOScale(1f, 1f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(3f);
        }
    }
}
