/*
 * Empty component with no fields or behaviour of its own.
 */
using HyperCasual;
using UnityEngine;

public class GravityController : MonoBehaviour
{

}
