/*
 * Gives each child of this object, starting from the second, alternating materials from Mats, and
 * can also set its local rotation from r and randomly stretch its X and Z scale.
 */
using UnityEngine;

public class ApplyMaterial : MonoBehaviour
{
    public Material[] Mats;
    public bool Isrot;
    public Vector3 r;
    private bool f;
    public bool applymesh;
    public bool scale;

    void Start()
    {

        // Starting at 1 leaves child 0 untouched. Child 1 flips f to true and gets Mats[1], child
        // 2 gets Mats[0], and so on, so Mats needs at least two entries.
        for (int i = 1; i < transform.childCount; i++)
        {

            f = !f;
            int k = f ? 1 : 0;

            transform.GetChild(i).GetComponent<MeshRenderer>().material = Mats[k];
            // r doubles before each use and stays doubled in the field. With r = (0,10,0), child 1
            // gets Y 20 and child 2 gets Y 40.
            r = r + r;
            if (Isrot)
            {
                transform.GetChild(i).transform.localEulerAngles = new Vector3(r.x, r.y, r.z);
            }

            float x = Random.Range(.5f, 1.3f), z = Random.Range(.5f, 1.3f);

            if (scale)
            {
                Vector3 vec = transform.GetChild(i).transform.localScale;
                transform.GetChild(i).transform.localScale = new Vector3(vec.x * x, vec.y, vec.z * z);
            }

        }
    }

    void Update()
    {

    }
}
