/*
 * Base of the component at the root of each piano game screen that SceneManager opens.
 */
using UnityEngine;

namespace Caltevia.TileMaster
{
    public class SSController : MonoBehaviour
    {
    }
}
