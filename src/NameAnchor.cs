/*
 * Keeps a name label and rank icon floating over one player on screen. SetPlayer fills in the
 * label and target, and a subscription to the fixed-update streams of four game states moves the
 * label each step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using HyperCasual;
public class NameAnchor : MonoBehaviour
{
    public Camera Camera;
    [SerializeField] private Text text;
    [SerializeField] private Image rankIcon;
    private BallHolderController Player;

    private Transform Target;

    private void Start()
    {
        Observable.Merge(StateManager.CountDown.OnFixedUpdate, StateManager.Game.OnFixedUpdate, StateManager.LosePlayer.OnFixedUpdate, StateManager.Result.OnFixedUpdate)
            .Subscribe(_ =>
            {
                if (Player == null || Player.isDead)
                {
                    // With no player set yet, or with a dead one, the label is parked far off
                    // screen.
                    transform.position = Vector3.one * -10000;
                    return;
                }
                var pos = transform.position;
                // WorldToScreenPoint returns a Vector2, so z becomes 0; the label then sits 140
                // pixels above the target's screen point.
                pos = RectTransformUtility.WorldToScreenPoint(Camera, Target.position);
                pos.y += 140f;
                transform.position = pos;
            })
            .AddTo(this);

    }

    public void SetPlayer(BallHolderController player)
    {
        Player = player;
        Target = player.transform;
        text.text = Player.PlayerName;
        rankIcon.sprite = RankIcons.Instance.GetImageFromIdx(player.Rank);
    }
}
