/*
 * Declares a component with no fields or methods.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class SongConverter : MonoBehaviour
{
    
}
