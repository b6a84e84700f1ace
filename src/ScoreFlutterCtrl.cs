using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//分数及其飘字（关卡模式和无尽模式共用）；
public class ScoreFlutterCtrl : MonoBehaviour
{
    //分数
    [HideInInspector]
    public int m_score = 0;

    //分数显示
    public Text m_scoreText;

    //飘字预制体及其父节点
    public GameObject m_flutterPrefab;
    public Transform m_flutterParent;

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
