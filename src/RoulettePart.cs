/*
 * Draws one roulette wedge from a RewardData: a radially filled image sized and rotated by the
 * reward's probability and starting fraction, with its label, sub-label and icon turned toward the
 * wedge.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoulettePart : MonoBehaviour
{
    [SerializeField] Image Base;
    [SerializeField] Text message;
    [SerializeField] Image icon;
    [SerializeField] Text subText;

    public void Set(RouletteUI.RewardData reward){
        // With accumulationProb a and probability p, midAngle works out to −p·180, half the
        // wedge's sweep; p = 0.5 gives −90.
        var angle = -reward.accumulationProb * 360;
        var midAngle = (-(reward.accumulationProb + reward.probability) * 360 - angle) * 0.5f;
        // fillAmount takes p directly, since probabilities are fractions of a full turn.
        Base.fillAmount = reward.probability;
        Base.transform.localRotation = Quaternion.Euler(0,0,-reward.accumulationProb * 360);
        Base.color = reward.baseColor;
        icon.sprite = reward.icon;
        message.text = reward.text;
        subText.text = reward.subText;
        message.color = reward.textColor;
        subText.color = reward.textColor;
        icon.color = reward.textColor;
        message.transform.localRotation = Quaternion.Euler(0,0,midAngle);
        subText.transform.localRotation = Quaternion.Euler(0,0,midAngle);
        icon.transform.localRotation = Quaternion.Euler(0,0,midAngle);
    }
}
