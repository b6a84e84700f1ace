/*
 * Fills one row of a results table: the place text and its color, the player name, the rank icon
 * and the exp value. The local player's row gets its own base sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using HyperCasual;

public class Order : MonoBehaviour
{
    [SerializeField] private Sprite BaseImageForPlayer;
    [SerializeField] private Sprite BaseImageForEnemy;

    [SerializeField] private Image Base;
    [SerializeField] private Text orderText;
    [SerializeField] private Image rankIcon;
    [SerializeField] private Text playerName;
    [SerializeField] private Text expText;
    public Vector3 StarPos { get { return expText.transform.localPosition + transform.localPosition; } }
    public void Reset()
    {
        Base.sprite = BaseImageForEnemy;
        playerName.text = string.Empty;
        expText.text = string.Empty;
        // A fully transparent color hides the icon, and only SetIcon makes it opaque again.
        rankIcon.color = new Color(0, 0, 0, 0);
    }

    public void SetIsPlayer()
    {
        Base.sprite = BaseImageForPlayer;
        rankIcon.sprite = RankIcons.Instance.GetImageFromIdx(ScoreManager.Instance.Rank);
    }

    public void SetOrder(int order, Color color)
    {
        //1～4位はインデックスが0～3のため、数値上に賞金がやってこないようにする
        if(order >= 4)
        {
            color = Color.white;
        }

        orderText.text = ResultUI.NumToOrderText(order);
        orderText.color = color;
    }
    public void SetName(string name)
    {
        playerName.text = name;
    }
    public void SetIcon(int rank)
    {
        rankIcon.sprite = RankIcons.Instance.GetImageFromIdx(rank);
        rankIcon.color = Color.white;
    }
    public void SetExp(int exp)
    {
        expText.text = exp.ToString();
    }
}
