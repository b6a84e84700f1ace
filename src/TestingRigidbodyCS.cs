/*
 * Tweens the object named Sphere1: it rotates -90 degrees around Z over one second, then after a
 * one-second delay it repeatedly moves to (2, 0, 7).
 */
using UnityEngine;

public class TestingRigidbodyCS : MonoBehaviour
{
    private GameObject ball1;

    // Use this for initialization
    void Start()
    {
        ball1 = GameObject.Find("Sphere1");


        LeanTween.rotateAround(ball1, new Vector3(0, 0, 1), -90, 1.0f);
        LeanTween.move(ball1, new Vector3(2, 0, 7), 1.0f).setDelay(1.0f).setRepeat(-1);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
