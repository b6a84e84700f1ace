/*
 * Spins the "timeBG" child one full turn per second, 16 times, so about 16 seconds in all.
 */
using DG.Tweening;
using UnityEngine;
public class TimerCtrl:MonoBehaviour
{

	// Use this for initialization
	void OnEnable () {
		transform.Find("timeBG").GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 360), 1f, RotateMode.FastBeyond360).SetLoops(16);
    }
}
