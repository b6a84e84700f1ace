/*
 * Moves the player along LevelScript.Positions. Move stops rotation, marks the PlayerController as
 * moving and waits. If enough positions remain, it tweens through two positions at one second
 * each, then sets LevelScript.ReachedNext and advances CurrentStep. LateUpdate turns the player
 * toward the current target while moving and rotation is allowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovePlayer : MonoBehaviour
{
    public int Index;
    public Transform[] Pos;
    public float damping = 6;

    void Start()
    {
        Pos = FindObjectOfType<LevelScript>().Positions;
    }
    public IEnumerator Move(float delay)
    {
        GameManager.canRotato = false;
        GetComponent<PlayerController>().IsMoving = true;
        Debug.Log(Pos[Index].position);
        yield return new WaitForSeconds(delay);

        // From the second step on, each move uses two new positions; the first move uses one. At
        // Index 0 with CurrentStep 0, Length must exceed 1 and Index ends at 1. At Index 1 with
        // CurrentStep 1, Length must exceed 3 and the player goes to 2, then 3.
        if (Index + (GameManager._gameManager.CurrentStep > 0 ? 2 : 1) < FindObjectOfType<MovePlayer>().Pos.Length)

        {
            GameManager._gameManager.CanFire = false;


            if (GameManager._gameManager.CurrentStep > 0)
            {
                Index++;
            }
            LeanTween.move(gameObject, Pos[Index].position, 1f);


            yield return new WaitForSeconds(1f);
            GameManager.canRotato = true;

            Index++;
            LeanTween.move(gameObject, Pos[Index].position, 1f);

            yield return new WaitForSeconds(1f);
            FindObjectOfType<LevelScript>().ReachedNext = true;
            GetComponent<PlayerController>().IsMoving = false;
            GameManager._gameManager.CurrentStep++;
        }
        else
        {
            // With no room left, rotation and movement state are reset, but ReachedNext is not
            // set, so LevelScript does not advance.
            GameManager.canRotato = true;
            GetComponent<PlayerController>().IsMoving = false;
        }
    }



    void LateUpdate()
    {
  
        if (GetComponent<PlayerController>().IsMoving && GameManager.canRotato)
        {
            Quaternion rotation = Quaternion.LookRotation(Pos[Index].position - transform.position);
            // Slerping by deltaTime times damping eases the turn. With damping 6 at 60 fps, each
            // frame covers about a tenth of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
        }
    }
}
