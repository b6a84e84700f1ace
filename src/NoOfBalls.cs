/*
 * Holds a ball count, which is five unless changed in the Inspector.
 */
using UnityEngine;
public class NoOfBalls:MonoBehaviour
{
	public int noOfBalls = 5;
}
