/*
 * Wires the local player's ball holder into the game state flow and into haptic feedback. Awake
 * freezes the rigidbody. Subscriptions then fill in rank and name when matching starts, reparent
 * the player and release physics at countdown, and drive its physics step only during the Game
 * state. The player is frozen again when Back ends. Jump, hit and death events map to vibration
 * strengths.
 */
using System;
using UnityEngine;
using UniRx;
using HyperCasual;
using HyperCasual.Vibration;

[RequireComponent(typeof(BallHolderController))]
public class PlayerStateController : SingletonMonoBehaviour<PlayerStateController>
{
    private BallHolderController player;
    private Model skinModel;
    private void Awake()
    {
        Debug.Log("544444444444444444444444444444444");
        player = GetComponent<BallHolderController>();
        player.GetComponent<Rigidbody>().isKinematic = true;


        // 初期化
        StateManager.Matching.OnStart
            .Subscribe(_ =>
            {
                player.Rank = ScoreManager.Instance.Rank;
                if (string.IsNullOrEmpty(player.PlayerName))
                {
                    // Random.Range with ints excludes the upper bound, so the default name carries
                    // a number from 1 to 999.
                    player.PlayerName = $"玩家 {UnityEngine.Random.Range(1, 1000)}";
                }
            });

        StateManager.CountDown.OnStart
            .Subscribe(_ =>
            {
                // Physics is switched on only here, after reparenting and resetting the pose, so
                // the rigidbody is not simulated during matching.
                transform.SetParent(GameRuleController.Instance.transform);
                player.GetComponent<Rigidbody>().isKinematic = false;
                player.initAttitude();
                player.SetSnowBall();
            });

        StateManager.Game.OnFixedUpdate
            .Subscribe(_ =>
            {
                player._FixedUpdate();
            });

        StateManager.Result.OnEnd
            .Subscribe(_ =>
            {

            });

        StateManager.Back.OnEnd
        .Subscribe(_ =>
        {
            player.initAttitude();
            player.GetComponent<Rigidbody>().isKinematic = true;
        });

        player.OnJumping += (Vector3 dir) =>
        {
            float dirMag = dir.magnitude;
            // Stronger jumps give stronger feedback: a jump vector of magnitude 2000 passes the
            // 1500 check and gives a medium vibration.
            if (dirMag > 3000f)
            {
                SettingsObject<VibrationManager>.Instance.Vibrate(VibrationManager.VibrationType.ImpactHeavy);
            }
            else if (dirMag > 1500f)
            {
                SettingsObject<VibrationManager>.Instance.Vibrate(VibrationManager.VibrationType.ImpactMedium);
            }
            else
            {
                SettingsObject<VibrationManager>.Instance.Vibrate(VibrationManager.VibrationType.ImpactLight);
            }
        };

        player.OnHitSnowballToPlayer += () => SettingsObject<VibrationManager>.Instance.Vibrate(VibrationManager.VibrationType.ImpactHeavy);

        player.OnHitSnowballToSnowball += () => SettingsObject<VibrationManager>.Instance.Vibrate(VibrationManager.VibrationType.ImpactLight);

        player.OnDead += () => SettingsObject<VibrationManager>.Instance.Vibrate(VibrationManager.VibrationType.NotificationFailure);
    }

    public void ChangeSkin(Model newModel)
    {
        // Replacing a skin destroys the previous skin's game object before the new model is
        // registered with the player.
        if (skinModel != null)
        {
            Destroy(skinModel.gameObject);
        }
        skinModel = newModel;
        skinModel.RegisterController(player);
    }

    public void setController()
    {

    }

}
