/*
 * Shatters a glass target into noOfPieces half-scale copies of piece and then destroys it. This
 * happens either when a ball hits it or when an explosion sets isExplosion. Both paths untag the
 * object and set hit, so later ball contacts do nothing.
 */
using UnityEngine;
public class GlassPieces:MonoBehaviour
{

	public GameObject piece;
	bool hit = false;
	public int noOfPieces = 10;
	public bool isExplosion = false;
	public bool isExplosioned = false;
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Ball")
        {
            if (!hit)
            {
                this.gameObject.tag = "Untagged";
                hit = true;
                for (int i = 0; i < noOfPieces; i++)
                {
                    // Pieces appear at the ball's position, while the explosion path places them
                    // at the target's own position.
                    GameObject go = (GameObject)Instantiate(piece, other.transform.position, Quaternion.identity);
                    go.transform.localScale = new Vector3(transform.localScale.x / 2, transform.localScale.y / 2, transform.localScale.z / 2);
                }
                Destroy(gameObject);

            }
        }
    }
    void playExplosionEffects()
	{
        this.gameObject.tag = "Untagged";
        hit = true;
		for (int i = 0; i < noOfPieces; i++)
		{
            GameObject go = (GameObject)Instantiate(piece, this.transform.position, Quaternion.identity);
			go.transform.localScale = new Vector3(transform.localScale.x / 2, transform.localScale.y / 2, transform.localScale.z / 2);
		}
		Destroy(gameObject);

    }
    // Update is called once per frame
    void Update () {
        if (isExplosion && !isExplosioned)
        {
            // The flag is polled here, so an explosion shatters the glass on the next Update
            // rather than at once.
            isExplosioned = true;
            isExplosion = false;
            playExplosionEffects();
        }
    }
}
