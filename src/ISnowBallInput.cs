/*
 * Base input component holding a movement direction that subclasses set and that is capped at unit
 * length.
 */
using UnityEngine;
using UnityEngine.AI;
using HyperCasual;
using UniRx;

public class ISnowBallInput : MonoBehaviour
{
    Vector3 direction;
    public Vector3 Direction
    {
        get { return direction; }
        protected set
        {
            direction = value;
            // For example (3, 0, 4) of length 5 becomes (0.6, 0, 0.8); shorter vectors stay as
            // they are, keeping partial input.
            if (direction.magnitude > 1)
            {
                direction = direction.normalized;
            }
        }
    }
}
