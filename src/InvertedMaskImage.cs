/*
 * Adds nothing to Image, so it renders exactly like a standard Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvertedMaskImage : Image
{
}
