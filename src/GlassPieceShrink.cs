/*
 * Shrinks the object toward zero scale each frame and destroys it after lifeline seconds.
 */
using UnityEngine;
public class GlassPieceShrink:MonoBehaviour
{
    public float shrinkDuration = 2f;
    public float lifeline = 3f;
    // Use this for initialization
    void Start () {
        Destroy(this.gameObject, lifeline);
    }
	
	// Update is called once per frame
	void Update () {
        // shrinkDuration acts as a rate: at 2, scale falls to about 14% (e^-2) after one second.
        Vector3 x = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * shrinkDuration);
        transform.localScale = x;
    }
}
