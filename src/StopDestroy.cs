using System.Collections;
using UnityEngine;

/// <summary>
/// Added to a Stop barrier broken by a super bullet: its colliders go off at once, it rises and
/// fades, then is destroyed.
/// </summary>
public class StopDestroy : MonoBehaviour
{
    IEnumerator Start()
    {
        foreach (Collider col in GetComponentsInChildren<Collider>())
        {
            col.enabled = false;
        }
        LeanTween.moveLocalY(gameObject, transform.localPosition.y + 1f, .5f);
        LeanTween.alpha(gameObject, 0, .3f);
        yield return new WaitForSeconds(0.5f);

        Destroy(this.gameObject);
    }
}
