/*
 * Controls the menu screen. Start shows the main panel and hides level selection. It then names
 * and numbers each level button under LevelParent, enabling it or showing its lock child according
 * to PlayerPrefs. Play and Back swap the two panels, and LevelPlay loads the scene named after the
 * clicked button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public RectTransform Menu;
    public RectTransform LevelSelection;

    public GameObject LevelParent;

    void Start()
    {

     
        Menu.gameObject.SetActive(true);
        LevelSelection.gameObject.SetActive(false);
        PlayerPrefs.SetInt("Level0", 1);
        for (int i = 0; i < LevelParent.transform.childCount; i++)
        {
            // The button at index i is named Level(i+1), while its unlock key is Level i. So the
            // first button is labelled 1 and reads Level0.
            PlayerPrefs.SetInt("Level" + i, 1);
            LevelParent.transform.GetChild(i).name = "Level" + (i + 1);
            LevelParent.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = (i + 1) + "";
            if (PlayerPrefs.GetInt("Level" + i) > 0)
            {
                LevelParent.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                LevelParent.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
            else
            {
                LevelParent.transform.GetChild(i).GetComponent<Button>().interactable = false;
                LevelParent.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }

        }
    }

    void Update()
    {

    }
    public void PlayButton()
    {
        LevelSelection.gameObject.SetActive(true);
        Menu.gameObject.SetActive(false);
    }
    public void BackButton()
    {
        LevelSelection.gameObject.SetActive(false);
        Menu.gameObject.SetActive(true);
    }
    public void LevelPlay()
    {
        // The clicked button's name, such as Level3, is used as the scene name, so a scene with
        // exactly that name must be in the build.
        SceneManager.LoadScene(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
    }
    public void Privacy()
    {

    }

}
