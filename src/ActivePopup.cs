/*
 * Slides an achievement popup in from above with the matching skin model, holds it, then slides it
 * out and destroys the model. Start records the resting position and hides the object, and only
 * while the object is hidden does OpenAchievePopup accept a new request.
 */
using UnityEngine;
using HyperCasual.User;
using AchievementSystem = HyperCasual.User.AchievementSystem;
using DG.Tweening;

// This script is singleton that stands an active popup of achievement.
public class ActivePopup : HyperCasual.SingletonMonoBehaviour<ActivePopup>
{
    [SerializeField] private Transform skinAnchor = null;
    private Vector3 defPos;

    // Start is called before the first frame update
    private void Start()
    {
        defPos = transform.localPosition;
        gameObject.SetActive(false);
    }

    // open achievement popping with specific achievement.
    public void OpenAchievePopup(AchievementSystem.Achievement achievement)
    {
        // Don't open if this script or gameObject is disabled
        if (!enabled)
        {
            return;
        }
        // An active popup means one is already showing, so overlapping requests are dropped rather
        // than queued.
        if (gameObject.activeInHierarchy)
        {
            return;
        }

        SkinUI.SkinUIData skinInfo = SkinUI.Instance.GetSkinFromAchievement(achievement);
        if (skinInfo == null || skinInfo.skinUiInstance == null)
        {
            return;
        }

        gameObject.SetActive(true);
        Model model = Instantiate<Model>(skinInfo.skinUiInstance, skinAnchor, false);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.Euler(10f, -150f, 5f);
        model.transform.localScale = Vector3.one * 80f;
        model.gameObject.SetActive(true);

        int deltaPos = 200;
        // Jumps 200 units up and eases back to the resting y over 0.6 s. After a 3.5 s delay it
        // eases up again, so the popup is on screen for about 4.1 s in total.
        transform.localPosition += Vector3.up * deltaPos;
        transform.DOLocalMoveY(defPos.y, 0.6f).SetEase(Ease.OutBack);
        transform.DOLocalMoveY(defPos.y + deltaPos, 0.6f).SetEase(Ease.InBack).SetDelay(3.5f)
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
                Destroy(model.gameObject);
            });
    }
}
