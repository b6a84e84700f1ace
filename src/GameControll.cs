using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//关卡模式的分数、进度和胜利；
public class GameControll : MonoBehaviour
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

    //分数
    [HideInInspector]
    public int m_score = 0;

    //本关已通过的圆环数
    [HideInInspector]
    public int m_curTarget = 0;

    //是否已经胜利
    [HideInInspector]
    public bool m_isVictory = false;

    //分数显示
    public Text m_scoreText;

    //飘字预制体及其父节点
    public GameObject m_flutterPrefab;
    public Transform m_flutterParent;

    //胜利界面
    public GameObject m_victoryPanel;

    private void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        m_scoreText.text = m_score.ToString();
    }

    /// <summary>
    /// Shows a score text such as "+2" that rises for half a second and is then removed.
    /// </summary>
    public void CreatFlutter(string str)
    {
        GameObject flutter = Instantiate(m_flutterPrefab, m_flutterParent);
        Text text = flutter.GetComponentInChildren<Text>();
        if (text)
        {
            text.text = str;
        }
        flutter.transform.DOMoveY(flutter.transform.position.y + 1f, 0.5f);
        Destroy(flutter, 0.5f);
    }

    //胜利
    public void Victory()
    {
        m_isVictory = true;
        m_victoryPanel.SetActive(true);
    }
}
