/*
 * Declares an empty MenuTool class with no members or behavior.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class MenuTool {


}
