/*
 * Lays a character model out inside a matching slot at a fixed local position, rotation and scale,
 * and pops the slot open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MatchingPlayerData : MonoBehaviour
{
    [SerializeField] private Image rankIcon;
    public void SetModel(Model modelInstance)
    {
        modelInstance.transform.SetParent(transform);
        modelInstance.transform.localPosition = new Vector3(0, 80, -50);
        modelInstance.transform.localRotation = Quaternion.Euler(4, 145, -4);
        modelInstance.transform.localScale = new Vector3(60, 60, 60);
    }

    public void Open()
    {
        // Starts flat on Y and grows to full height over 0.2 s with a slight overshoot.
        transform.localScale = new Vector3(1, 0, 1);
        transform.DOScaleY(1, 0.2f).SetEase(Ease.OutBack);
    }
}
