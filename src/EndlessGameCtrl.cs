using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//无尽模式的分数；
public class EndlessGameCtrl : MonoBehaviour
{
    private static EndlessGameCtrl _instance;

    public static EndlessGameCtrl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EndlessGameCtrl();
            }

            return _instance;
        }
    }

    //分数
    [HideInInspector]
    public int m_score = 0;

    //分数显示
    public Text m_scoreText;

    //飘字预制体及其父节点
    public GameObject m_flutterPrefab;
    public Transform m_flutterParent;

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
}
