/*
 * Explodes on its first collision with anything, with no tag check. Rigidbodies within a fixed 10
 * units get the configured explosion force, glass targets are flagged to shatter and other bodies
 * get one GlassPieceShrink, and then the crate is destroyed.
 */
using UnityEngine;
public class TNTctrl : MonoBehaviour
{
    public float explosionForce = 500f;
    public float explosionRadius = 5f;
    bool isHited = false;
    void OnCollisionEnter(Collision other)
    {
        if (isHited == false)
        {
            isHited = true;
            // The search radius is fixed at 10 while the force reaches only explosionRadius, so
            // bodies between 5 and 10 units get no push but still shatter or shrink.
            float explosionRadius1 = 10f;
            // Applies an explosion force to all nearby rigidbodies
            Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius1);
            foreach (Collider hit in colliders)
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if (rb)
                {
                    rb.AddExplosionForce(explosionForce, transform.position, explosionRadius);
                    GlassPieces gp = hit.GetComponent<GlassPieces>();
                    if (gp)
                    {
                        gp.isExplosion = true;
                    }
                    else
                    {
                        if (hit.GetComponent<GlassPieceShrink>() == false)
                        {
                            hit.gameObject.AddComponent<GlassPieceShrink>();
                        }
                    }
                }
            }
            Destroy(gameObject);
        }
    }
}
