/*
 * The countdown shown on the level-fail panel while the continue offer runs.
 */
using UnityEngine;

namespace Caltevia.TileMaster
{
    public class CountdownView : MonoBehaviour
    {
    }
}
