/*
 * Turns a hit obstacle piece into a brief fade-out. On enable it detaches and swaps every material
 * to TochangeShader. Start then disables its collider, doubles its scale and fades it out over
 * about half a second before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleDestroy : MonoBehaviour
{
    void OnEnable()
    {
        transform.parent = null;
        foreach (Material mat in GetComponent<MeshRenderer>().materials)
        {
            mat.shader = GameManager._gameManager.TochangeShader;
        }
    }
    IEnumerator Start()
    {
        GetComponent<Collider>().enabled = false;

        Vector3 m_scale = transform.localScale;
        LeanTween.scale(gameObject, m_scale * 2f, .5f);
        LeanTween.alpha(gameObject, 0, .3f);
        yield return new WaitForSeconds(0.5f);


        Destroy(this.gameObject);
    }

}
