/*
 * Loops a hint forever. The finger slides to a fixed anchored position in half a second, then the
 * tips image shows for half a second and hides. Enabling the object resumes the sequence and
 * disabling it pauses it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FingerTips : MonoBehaviour
{
    private Image tips;
    private Image finger;

    private Sequence sequence;
    void Start()
    {
        tips = transform.Find("tips").GetComponent<Image>();
        finger = transform.Find("finger").GetComponent<Image>();

        sequence = DOTween.Sequence();
       // SetLoops(-1) 是无限次循环的意思
        sequence.Append(finger.GetComponent<RectTransform>().DOAnchorPos(new Vector2(49.5f, -18), 0.5f).OnComplete(() =>
        {
            tips.enabled = true;
        })).AppendInterval(0.5f).AppendCallback(() =>
        {
            tips.enabled = false;
        }).SetLoops(-1);
    }

    /// <summary>
    /// 当启用本代码时候启动动画
    /// </summary>
    private void OnEnable()
    {
        sequence.Play<Sequence>();
    }

    /// <summary>
    /// 当禁用时候取消动画
    /// </summary>
    private void OnDisable()
    {
        sequence.Pause<Sequence>();
    }

    private void OnDestroy()
    {
        if (sequence != null)
        {
            sequence.Kill();
        }
    }

    void Update()
    {
      
    }
}
