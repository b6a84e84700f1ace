/*
 * The piano game's name for a component singleton. It is the same thing as
 * HyperCasual.SingletonMonoBehaviour: Instance returns the live component of type T, else finds
 * it in the scene, else makes a GameObject named after T for it.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : HyperCasual.SingletonMonoBehaviour<T> where T : MonoBehaviour
{
}
