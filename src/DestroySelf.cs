/*
 * Destroys its object lifeLine seconds after it starts.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public float lifeLine = 1;

    void Start()
    {
        Destroy(gameObject, lifeLine);
    }

    void Update()
    {

    }
}
