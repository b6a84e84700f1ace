/*
 * Shows the victory banner during the Success state and moves the game on to Result. Start hides
 * the object and subscribes to the state events. When Success starts, it plays confetti and fades
 * and scales the header from alpha 0 and scale 3 to full over 0.4 s. A separate subscription
 * shifts to Result three seconds later, the end of Success hides the banner, and the start of
 * Title stops the confetti.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;
using HyperCasual;

public class SuccessUI_RollBall : MonoBehaviour
{
    [SerializeField]
    ParticleSystem Confetti;
    [SerializeField]
    CanvasGroup HeaderCanvasGroup;
    [SerializeField]
    Transform HeaderTransform;

    private void OnEnable()
    {
        Debug.Log("胜利");
    }

    void Start()
    {
        // The subscriptions are made here in Start, so they stay in place after this deactivation.
        gameObject.SetActive(false);

        //花が舞って
        StateManager.Success.OnStart.Subscribe(_ => {
            Confetti.Play();
            gameObject.SetActive(true);

            HeaderCanvasGroup.alpha = 0;
            HeaderTransform.localScale = Vector3.one * 3f;

            HeaderCanvasGroup.DOFade(1, 0.4f)
                .SetEase(Ease.OutCubic);

            HeaderTransform.DOScale(1, 0.4f)
                .SetEase(Ease.OutQuad);
        });

        //3秒後に終了
        StateManager.Success.OnStart.Delay(System.TimeSpan.FromSeconds(3))
            .Subscribe(_ => SingletonMonoBehaviour<StateManager>.Instance.ShiftTo(StateManager.Result));

        //終わるとき
        StateManager.Success.OnEnd.Subscribe(_ => gameObject.SetActive(false));


        //タイトルへ戻るとき
        StateManager.Title.OnStart.Subscribe(_ => {
            Confetti.Stop();
        });
    }

    private void OnDestroy()
    {
    }
}
