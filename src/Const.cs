/*
 * Holds one static value, totalLevel, set to 148 and readable without an instance.
 */
using UnityEngine;

public class Const : MonoBehaviour {
    public static int totalLevel = 148;
}
