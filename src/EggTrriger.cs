/*
 * Handles trigger contacts with sector and danger pieces during EggMove's trigger mode. Each
 * contact plays a crash, adds 1 point and one stage, and breaks the whole ring through
 * EggMove.RemoveItems, so a danger piece does not end the game here.
 */
using UnityEngine;

//蛋壳触发器，用于加速通过碎片时判断碰撞的挂点；
public class EggTrriger : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if(GameData.Instance.m_gameMode == GameData.GameMode.LevelMode)
        {
            if (collider.name == "sector" || collider.name == "danger")
            {

                EggMove.Instance.SpecialEffectsPlay("crash",transform.position);
                AudioManger.Instance.OncePlay("clear", 1f);
                GameControll.Instance.m_score += 1;
                GameControll.Instance.CreatFlutter("+1");
                GameControll.Instance.m_curTarget++;
                GameData.Instance.m_maxStage += 1;
                // Each smash uses up one impact and raises the combo; once impacts reach 0,
                // FixedUpdate makes the egg solid again.
                EggMove.Instance.m_eggImpact--;
                EggMove.Instance.m_breakForce++;

                EggMove.Instance.RemoveItems(collider.transform);
            }
        }
        else if(GameData.Instance.m_gameMode == GameData.GameMode.EndlessMode)
        {
            if (collider.name == "sector" || collider.name == "danger")
            {

                EggMove.Instance.SpecialEffectsPlay("crash",transform.position);
                AudioManger.Instance.OncePlay("clear", 1f);
                EndlessGameCtrl.Instance.m_score += 1;
                EndlessGameCtrl.Instance.CreatFlutter("+1");
                GameData.Instance.m_maxStage += 1;
                EggMove.Instance.m_eggImpact--;
                EggMove.Instance.m_breakForce++;

                EggMove.Instance.RemoveItems(collider.transform);
            }
        }
    }
}
