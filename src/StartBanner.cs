/*
 * Does nothing at runtime, since Start and Update are empty.
 */
using UnityEngine;
using FairyGUI;

public class StartBanner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
