/*
 * On start, finds the "Stage Camera" object and, if it exists, raises its Camera depth to 10.
 */
using FairyGUI;
using LitJson;
using Caltevia.TileMaster;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class PlayGame : MonoBehaviour
{
    GameObject game;
    void Start()
    {
        game = GameObject.Find("Stage Camera");

        if (game)
        {
            game.GetComponent<Camera>().depth = 10;
        }

    }
}
