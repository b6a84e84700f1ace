/*
 * Handles the player ball's trigger contacts. An "Enemy" tag ends the game unless PlayerInvincible
 * is set. A name containing "color" recolors the ball's posui children and current skin model and
 * shows the matching effect. Many other objects end the game when their tag differs from the
 * ball's colour. Start creates eight inactive effect instances, color1 to color8, as children
 * keyed by name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class TriggerBall : MonoBehaviour
{
    private Dictionary<string, GameObject> Eff = new Dictionary<string, GameObject> { };
    public string colorTag = "color0";
    List<string> color = new List<string>();
    void Start()
    {
        GameObject obj;
        string gameObjectname;
        for (int i = 1; i < 9; i++)
        {
            gameObjectname = "color" + i;
            obj = Instantiate(Resources.Load("CRA/" + gameObjectname) as GameObject, gameObject.transform);
            obj.transform.localPosition = new Vector3(0, 0, 0);
            obj.SetActive(false);
            Eff.Add(gameObjectname, obj);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(SaveDataManager.Instance.PlayerInvincible + "球无敌《《《《《《《《");
        // Matches "color" anywhere in a name, e.g. "color3"; the Eff lookups below need an exact
        // key from color1 to color8 and throw KeyNotFoundException otherwise.
        Regex reg = new Regex("color");
        if (other.tag == "Enemy")
        {
            if (SaveDataManager.Instance.PlayerInvincible)
            {
                return;
            }
            EventManager.GetInstance.DispatchEvent("GameOver", null);
        }
        else if (reg.IsMatch(other.name))
        {
            SaveBallAudio.Instance.PlayAudioColor();
            Debug.Log(other.name);
            colorTag = other.name;
            int num = transform.Find("posui").childCount;
            for (int i = 0; i < num; i++)
            {
                transform.Find("posui").GetChild(i).GetComponent<MeshRenderer>().material.mainTexture = Resources.Load("Texture/" + other.name, typeof(Texture)) as Texture;
            }
            // Skin indices of 100 or more leave SaveModel untouched.
            if (SaveDataManager.Instance.SaveSkinIndex < 100)
            {
                SaveDataManager.Instance.SaveModel[SaveDataManager.Instance.SaveSkinIndex].GetComponent<MeshRenderer>().material.mainTexture = Resources.Load("Texture/" + other.name, typeof(Texture)) as Texture;
            }
            if (color.Count <= 0)
            {
                Eff[other.name].SetActive(true);
            }
            for (int j = 0; j < color.Count; j++)
            {
                if (color[j] != other.name)
                {
                    if (j == color.Count - 1)
                    {
                        Eff[other.name].SetActive(true);
                    }
                }
            }
        }
        else if (other.name != "Finish" && other.name != "finish" && other.name != "line" && other.name != "Quad" && other.name != "Platfrom" && colorTag != "color0" && colorTag != other.tag && other.tag != "Zuanshi" && other.name != "box")
        {
            // Reached when the ball holds a colour other than color0, the object's tag differs
            // from it, and the object's name and tag match none of the listed exceptions; e.g.
            // colorTag "color2" touching an object tagged "color5" named "wall" ends the game.
            if (SaveDataManager.Instance.PlayerInvincible)
            {
                return;
            }
            Debug.Log(other.name);
            EventManager.GetInstance.DispatchEvent("GameOver", null);
        }
    }
}
