/*
 * Logs the name of each object entering this trigger, once per object, by remembering entered
 * objects in a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Adduse : MonoBehaviour
{
    List<GameObject> use = new List<GameObject>();
    void Start()
    {
    }
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (use.IndexOf(other.gameObject) == -1)
        {
            Debug.Log(other.name);
            use.Add(other.gameObject);
        }
    }
}
