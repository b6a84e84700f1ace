/*
 * Gives a lazily created language holder: when no instance is set yet, Instance makes a new
 * "SetLanguage" GameObject with this component and keeps it for later calls.
 */
using UnityEngine;

public class SetLanguage : MonoBehaviour
{
    public static SetLanguage _instance;

    public bool Language = false;


    public static SetLanguage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("SetLanguage").AddComponent<SetLanguage>();
            }

            return _instance;
        }
    }


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
