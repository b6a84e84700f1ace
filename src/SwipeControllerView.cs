/*
 * Points an on-screen arrow along the input direction. The rig rotates to the angle in the X/Z
 * plane, and the arrow sits at the direction's magnitude times half the rig width from the centre;
 * for example, 0.5 on a rig 200 wide puts it at 50.
 */
using UnityEngine;

public class SwipeControllerView : MonoBehaviour
{
    [SerializeField]
    private ISnowBallInput input;
    [SerializeField]
    private RectTransform arrawRig;
    [SerializeField]
    private RectTransform arraw;


    // Update is called once per frame
    void Update()
    {
        Vector3 dir = input.Direction;
        float deg = Mathf.Atan2(dir.z, dir.x) * Mathf.Rad2Deg;
        float distance = dir.magnitude * arrawRig.rect.width * 0.5f;

        // With no input the arrow rests at the centre, pointing up at 90 degrees.
        if(dir.magnitude <= 0)
        {
            deg = 90;
            distance = 0;
        }
        arrawRig.rotation = Quaternion.Euler(0, 0, deg);
        arraw.localPosition = new Vector3(distance, 0, 0);
    }
}
