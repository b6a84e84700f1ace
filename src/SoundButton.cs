/*
 * Adds no behaviour: its Start and Update methods are empty.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class SoundButton : MonoBehaviour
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
