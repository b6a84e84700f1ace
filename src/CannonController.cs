/*
 * The cannon on the object tagged "Player". While the level runs (start set and not paused), each
 * press shoots one ball from the muzzle toward the pressed point and takes one from noOfBalls.
 * ButtonCanvas sets the count for each stage and adds leftover balls through AddExtraBalls;
 * revives and the extra-balls offer add through AddBalls.
 */
using UnityEngine;

public class CannonController : MonoBehaviour
{
    public bool pause;
    public bool start;
    public int noOfBalls;
    /// <summary>
    /// Leftover balls carried into the current level, reset by ButtonCanvas.LevelUp.
    /// </summary>
    public int noOfExtraballs;

    public GameObject ballPrefab;
    public Transform muzzle;
    public float force = 20f;

    void Update()
    {
        if (!start || pause)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && noOfBalls > 0)
        {
            Shoot(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z)));
        }
    }

    void Shoot(Vector3 target)
    {
        Vector3 dir = target - muzzle.position;
        dir.z = 0;

        GameObject ball = Instantiate(ballPrefab, muzzle.position, Quaternion.identity);
        Rigidbody body = ball.GetComponent<Rigidbody>();
        if (!body)
        {
            body = ball.AddComponent<Rigidbody>();
        }
        body.velocity = dir.normalized * force;

        noOfBalls--;
    }

    public void AddBalls(int count)
    {
        noOfBalls += count;
    }

    public void AddExtraBalls(int count)
    {
        noOfExtraballs += count;
        noOfBalls += count;
    }
}
