/*
 * On every collision with an Obstacles-tagged collider, plays a random clip from hitSound. The
 * effect prefab is spawned only on the first such collision, because nothing here resets the hit
 * flag.
 */
using UnityEngine;

public class BallHitEffect : MonoBehaviour
{
    public GameObject effect;
    public bool hit;

    AudioSource aS;
    public AudioClip[] hitSound;

    void Start()
    {
        aS = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Obstacles" && !hit)
        {
            hit = true;
            Instantiate(effect, transform.position, Quaternion.identity);
        }

        if (other.collider.tag == "Obstacles")
        {
            aS.clip = hitSound[Random.Range(0, hitSound.Length)];
            aS.Play();
        }
    }
}
