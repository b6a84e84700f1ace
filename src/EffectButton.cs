/*
 * A UI button that fakes a physical press by moving its Cap image. Start caches the raised and
 * pressed local positions. Pointer down drops the cap to the pressed height, and pointer up or
 * exit raises it again. SetColor tints the cap and derives a darker, bluer base from it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EffectButton : Button
{
    [SerializeField]
    protected Image Base;
    [SerializeField]
    protected Image Cap;

    [SerializeField]
    float Depth = 50.0f;

    Vector3 CapDefaultPos;
    Vector3 CapDownedPos;


    protected override void Start()
    {
        base.Start();

        // Depth is read only here, so changing it after Start does not move the raised position;
        // the pressed height is fixed at 10.
        CapDefaultPos = new Vector3(0, Depth, 0);
        CapDownedPos = new Vector3(0, 10f, 0);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Passes the press to the base.
        base.OnPointerDown(eventData);
        Debug.Log(Cap);
        if (Cap)
        {
            Cap.transform.localPosition = CapDownedPos;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // The base release and exit handlers run even without a Cap.
        base.OnPointerUp(eventData);
        if (Cap)
        {
            Cap.transform.localPosition = CapDefaultPos;
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (Cap)
        {
            Cap.transform.localPosition = CapDefaultPos;
        }
    }

    /// <summary>
    /// Capカラーを指定し，関係する色も変更
    /// </summary>
    public void SetColor(Color color)
    {
        Cap.color = color;
        // Example: a white cap (1,1,1,1) minus 0.2 white plus 0.13 blue gives (0.8,0.8,0.93,0.93);
        // alpha also drops, because Color.white and Color.blue both carry alpha 1.
        Base.color = color - Color.white * 0.2f + Color.blue * 0.13f;
    }
}
