/*
 * Turns pointer events into callbacks. Press fires BeginDragAction and release fires
 * EndDragAction. Each drag step fires LeftRoteAction or RightRoteAction when its movement lies
 * within angleRange of horizontal.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipePanel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler,IPointerClickHandler {
    public float angleRange = 45f;
    public Action LeftRoteAction;//在页面合理区域内向左滑动
    public Action RightRoteAction;//在页面合理区域内向右滑动
    public Action BeginDragAction;
    public Action EndDragAction;

    float angle;
    public void OnDrag(PointerEventData eventData)
    {
        //计算滑动的角度,以正X轴为起始方向
        angle = Vector2.Angle(eventData.delta, Vector2.right);
        if (angle <= (180+angleRange) && angle > (180-angleRange))//向左滑动
        {
            if (LeftRoteAction!=null)
            {
                LeftRoteAction();
            }
        }
        else if (angle < angleRange && angle >= -angleRange)//向右滑动
        {
            if (RightRoteAction != null)
            {
                RightRoteAction();
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (BeginDragAction != null)
        {
            BeginDragAction();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (EndDragAction != null)
        {
            EndDragAction();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }
}
