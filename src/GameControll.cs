/*
 * Score component for the level mode that also holds the rings passed and the victory flag.
 * Victory sets the flag and shows the victory panel.
 */
using UnityEngine;

//关卡模式的分数、进度和胜利；
public class GameControll : ScoreFlutterCtrl
{
    private static GameControll _instance;

    public static GameControll Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameControll();
            }

            return _instance;
        }
    }

    //本关已通过的圆环数
    [HideInInspector]
    public int m_curTarget = 0;

    //是否已经胜利
    [HideInInspector]
    public bool m_isVictory = false;

    //胜利界面
    public GameObject m_victoryPanel;

    private void Awake()
    {
        _instance = this;
    }

    //胜利
    public void Victory()
    {
        m_isVictory = true;
        // m_victoryPanel must be assigned in the Inspector before Victory is called.
        m_victoryPanel.SetActive(true);
    }
}
