/*
 * Owns the stages and chooses which one is live. On each Matching start it hides the previous
 * stage, picks the next by play count, then shows and resets it. During the Game, Result and
 * LosePlayer states it advances the current stage every frame. A SettingManager flag, read each
 * frame, decides whether the floor breaks apart or shrinks.
 */
using UnityEngine;
using UniRx;
using HyperCasual;

public class FieldManager : SingletonMonoBehaviour<FieldManager>
{

    [SerializeField]
    Field[] stages;

    public Field currentField { get; private set; }

    [SerializeField]
    float timeOfOnePlay = 60f;

    public float TimeofOnePlay { get { return timeOfOnePlay; } }

    void Start()
    {
        foreach(var stage in stages)
        {
            stage.Init();

            stage.gameObject.SetActive(false);
        }

        StateManager.Matching.OnStart.Subscribe(_ =>
        {
            var previous = currentField;
            if (previous != null) previous.gameObject.SetActive(false);

            // Cycles through the stages in order rather than at random; with 3 stages, play counts
            // 0, 1, 2, 3 pick stages 0, 1, 2, 0.
            int rand = ScoreManager.Instance.PlayCount % stages.Length;

            currentField = stages[rand];

            currentField.gameObject.SetActive(true);

            currentField.Reset();
        });

        StateManager.Game.OnUpdate.Subscribe(_ =>
        {
            UpdateStatus();
        });

        StateManager.Result.OnUpdate.Subscribe(_ =>
        {
            UpdateStatus();
        });

        StateManager.LosePlayer.OnUpdate.Subscribe(_ =>
        {
            UpdateStatus();
        });

    }

    //追加　ブレイクする関数
    void UpdateStatus()
    {
        // Depends on currentField, which is first assigned when a Matching state starts.
        if (SettingManager.Instance.EnableBreakField)
        {
            currentField.UpdateStatusForBreak();
        }
        else
        {
            currentField.UpdateStatus();
        }
    }
}
