/*
 * Places a UI marker on the screen edge that points toward a tracked player. Init stores the
 * target and sets a label of an arrow over the player's name. Each call to UpdatePosition then
 * moves and rotates the marker, hiding it while the target is visible or gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectionGuide : MonoBehaviour
{
    public Camera camera;
    [SerializeField]
    private Text nameText;

    private BallHolderController target;

    public void Init(BallHolderController player,Color color)
    {
        target = player;
        nameText.text = $"▲\n{player.PlayerName}";
        nameText.color = color;
    }

    public void UpdatePosition()
    {
        if (target == null || target.isDead)
        {
            // Parks the marker far off-screen instead of disabling it, so a dead or missing target
            // just hides it until Init assigns another.
            this.transform.position = Vector3.one * -10000f;
        
            return;
        }

        // 画面の中心から見たオブジェクトの位置を計算
        var targetPos = RectTransformUtility.WorldToScreenPoint(camera, target.transform.position);

        // 画面の中心から見たオブジェクトの角度を計算
        float angle = Mathf.Atan2(-targetPos.x + Screen.width * 0.5f, targetPos.y - Screen.height * 0.5f);

        // もし指定したオブジェクトが画面内にあるなら
        if (0 < targetPos.x && targetPos.x < Screen.width && 0 < targetPos.y && targetPos.y < Screen.height)
        {
            // 画面外に転送させる
            targetPos.x = -1000;
            targetPos.y = -1000;
        }
        else
        {
            // もし指定したオブジェクトが画面外にあるなら
            // 指定したオブジェクトが画面外にあるなら、画面内に収める
            targetPos.x = Mathf.Clamp(targetPos.x, 0, Screen.width);
            targetPos.y = Mathf.Clamp(targetPos.y, 0, Screen.height);
        }

        // uiの位置をターゲットの位置に合わせる
        transform.position = targetPos;

        // ターゲットの方向を向かせる
        transform.rotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);
    }
}
