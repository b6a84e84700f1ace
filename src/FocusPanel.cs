/*
 * Pressing anywhere on this panel makes it the last sibling, so it is drawn above its siblings.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FocusPanel : MonoBehaviour, IPointerDownHandler {
	private RectTransform panel;

	private void Awake() {
		panel = GetComponent<RectTransform>();
	}

	public void OnPointerDown(PointerEventData eventData) {
		panel.SetAsLastSibling();
	}
}
