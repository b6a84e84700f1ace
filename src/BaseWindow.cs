/*
 * Declares an empty BaseWindow class with no members or behavior.
 */
using FairyGUI;
using UnityEngine;
using Window = FairyGUI.Window;

public class BaseWindow
{
}
