/*
 * Unity component whose only member is a private boolean IsInit.
 */
using UnityEngine;

public class ScreenManagerInitState : MonoBehaviour
{
    private bool IsInit;
}
