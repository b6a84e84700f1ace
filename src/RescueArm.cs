/*
 * Animates a pair of arms that drop in, grip and lift away. Rescue turns on the player's position
 * constraint, opens the arms, drops from 10 units up to 2, then closes them to the handle angle.
 * Bye releases the constraint, reopens the arms, rises to 15 and hides itself.
 */
using UnityEngine;
using UnityEngine.Animations;
using DG.Tweening;
public class RescueArm : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private PositionConstraint playerConstraint;

    [SerializeField] private Transform arm1;
    [SerializeField] private Transform arm2;

    [SerializeField] private float openAngle = 40f;
    [SerializeField] private float handleAngle = 20;

    private void Start()
    {
        this.gameObject.SetActive(false);
    }

    [ContextMenu("rescueAnimation")]
    public void Rescue()
    {
        this.gameObject.SetActive(true);
        playerConstraint.constraintActive = true;
        // The arms mirror each other around z, so an opening angle of 40 degrees spreads them 80
        // degrees apart.
        arm1.localRotation = Quaternion.Euler(0, 0, openAngle);
        arm2.localRotation = Quaternion.Euler(0, 0, -openAngle);
        this.transform.localPosition = Vector3.up * 10;

        this.transform.DOLocalMoveY(2, 0.1f).OnComplete(() =>
        {
            arm1.localRotation = Quaternion.Euler(0, 0, handleAngle);
            arm2.localRotation = Quaternion.Euler(0, 0, -handleAngle);
        });
    }
    [ContextMenu("Bye")]
    public void Bye()
    {
        playerConstraint.constraintActive = false;
        arm1.localRotation = Quaternion.Euler(0, 0, openAngle);
        arm2.localRotation = Quaternion.Euler(0, 0, -openAngle);
        transform.DOLocalMoveY(15, 1).SetEase(Ease.InCubic).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
}
