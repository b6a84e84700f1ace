/*
 * When a ball first hits this crate, every rigidbody within 10 units gets an 800-strength
 * explosion force reaching 5 units. Glass targets are set to shatter, other bodies start
 * shrinking, and then the crate is removed.
 */
using UnityEngine;

public class TNT:MonoBehaviour
{
	bool hit;
	void OnCollisionEnter(Collision other)
	{
		Debug.Log("4444"+other.collider.name);
		if (other.collider.tag == "Ball")
		{
			if (!hit)
			{
				// Destroy waits until the end of the frame, so this flag stops further collisions
				// from repeating the blast.
				hit = true;
				Vector3 explosionPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
				Collider[] colliders = Physics.OverlapSphere(explosionPosition, 10);
				foreach (Collider hit in colliders)
				{
					Debug.Log("222222222" + hit.name);
					Rigidbody rb = hit.GetComponent<Rigidbody>();
					if (rb)
					{
						rb.AddExplosionForce(800, explosionPosition, 5);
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
}
