/*
 * Resizes the parent RectTransform while this element is dragged, like a corner grip. Pointer down
 * records the start point and size. Each drag sets the size from the offset since then, clamped to
 * minSize and maxSize.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ResizePanel : MonoBehaviour, IPointerDownHandler, IDragHandler {
	public Vector2 minSize;
	public Vector2 maxSize;

	private Vector2 sourcePointerPosition;
	private Vector2 sourceSize;

	private RectTransform rectTransform;

	private void Awake() {
		rectTransform = transform.parent as RectTransform;
	}

	public void OnPointerDown(PointerEventData eventData) {
		rectTransform.SetAsLastSibling();

		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out sourcePointerPosition);
		sourceSize = rectTransform.sizeDelta;
	}

	public void OnDrag(PointerEventData eventData) {
		if(rectTransform == null) {
			return;
		}

		Vector2 pos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out pos);

		Vector2 diff = pos - sourcePointerPosition;
		// Local y grows upward, so y is negated: from size (200, 100), moving 30 right and 20 down
		// gives diff (30, -20) and size (230, 120).
		Vector2 newSize = sourceSize + new Vector2(diff.x, -diff.y);

		newSize.x = Mathf.Clamp(newSize.x, minSize.x, maxSize.x);
		newSize.y = Mathf.Clamp(newSize.y, minSize.y, maxSize.y);

		rectTransform.sizeDelta = newSize;
	}
}
