/*
 * Paged horizontal scroll on the UI Extensions scroll-snap base: InitPages sets the page count,
 * a drag reports OnStartDrag and, when released past the threshold, snaps one page on in the drag's
 * direction; every snap, SetPagePosition included, reports the page through OnFinishSnap.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;

public class ScrollSnap : ScrollSnapBase, IBeginDragHandler, IEndDragHandler
{
    [SerializeField] private float swipeThreshold = 50f;

    public event Action OnStartDrag;
    public event Action<int> OnFinishSnap;

    public int CurrentPage { get; private set; }
    private int pageCount;

    public void InitPages(int count)
    {
        pageCount = count;
        CurrentPage = Mathf.Clamp(CurrentPage, 0, Mathf.Max(pageCount - 1, 0));
    }

    public void SetPagePosition(int page)
    {
        CurrentPage = Mathf.Clamp(page, 0, Mathf.Max(pageCount - 1, 0));
        if (_scroll_rect != null)
        {
            _scroll_rect.horizontalNormalizedPosition = pageCount > 1 ? (float)CurrentPage / (pageCount - 1) : 0f;
        }
        OnFinishSnap?.Invoke(CurrentPage);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        OnStartDrag?.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        var distance = eventData.position.x - eventData.pressPosition.x;
        var page = CurrentPage;
        // Dragging to the left brings the next page in from the right.
        if (distance < -swipeThreshold) page++;
        else if (distance > swipeThreshold) page--;
        SetPagePosition(page);
    }
}
