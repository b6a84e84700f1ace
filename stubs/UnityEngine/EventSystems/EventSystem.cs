// Stand-in for UnityEngine.EventSystems: EventSystem with selection, UI raycast and a mouse input module.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem s_Current;
        static bool hooked;

        // A scene with UI always holds an EventSystem; when none was made, one is made on first use.
        public static EventSystem current
        {
            get
            {
                if (s_Current != null && s_Current.isActiveAndEnabled) return s_Current;
                systems.RemoveAll(e => e == null);
                s_Current = systems.Find(e => e.isActiveAndEnabled);
                // Unity's EventSystem.current creates nothing and gives null when there is no
                // system. Here a new one is made only when none is registered at all, so a scene
                // whose systems are all disabled still gets null.
                if (s_Current == null && systems.Count == 0) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set => s_Current = value;
        }

        GameObject m_Selected;
        PointerEventData m_Pointer;
        public int pixelDragThreshold = 10;
        public GameObject currentSelectedGameObject => m_Selected;
        public bool alreadySelecting { get; private set; }

        protected override void Awake()
        {
            if (!hooked) { hooked = true; EngineLoop.Resetting += () => { systems.Clear(); s_Current = null; }; }
            if (!systems.Contains(this)) systems.Add(this);
        }
        protected override void OnEnable() { if (s_Current == null || !s_Current.isActiveAndEnabled) s_Current = this; }
        protected override void OnDisable() { if (s_Current == this) s_Current = null; }
        protected override void OnDestroy() { systems.Remove(this); if (ReferenceEquals(s_Current, this)) s_Current = null; }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested call made while a selection is in progress returns silently here, where
            // Unity logs an error before returning.
            if (alreadySelecting || selected == m_Selected) return;
            alreadySelecting = true;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
            m_Selected = selected;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }

        // Topmost raycast-target Graphic under a screen point: higher canvas sorting order first, then later in the hierarchy.
        public static Graphic RaycastTop(Vector2 screenPosition)
        {
            Graphic best = null;
            int bestOrder = int.MinValue;
            foreach (var g in Object.FindObjectsOfType<Graphic>())
            {
                if (!g.raycastTarget || g.rectTransform == null || !BlocksRaycasts(g)) continue;
                var canvas = g.canvas;
                Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, screenPosition, cam)) continue;
                int order = canvas != null ? canvas.sortingOrder : 0;
                if (order >= bestOrder) { best = g; bestOrder = order; }
            }
            return best;
        }

        static bool BlocksRaycasts(Component c)
        {
            foreach (var group in c.GetComponentsInParent<CanvasGroup>())
            {
                if (!group.enabled) continue;
                if (!group.blocksRaycasts) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }

        // Mouse input module: delivers enter/exit, down/up/click and drag events to the UI under the mouse.
        protected virtual void Update()
        {
            // In Unity, pointer input comes from a separate input module component. Here the
            // current EventSystem reads the mouse itself, left button only, with no scroll,
            // keyboard navigation, touch or initialize-potential-drag events.
            if (current != this) return;
            Vector2 pos = Input.mousePosition;
            var p = m_Pointer ??= new PointerEventData(this) { pointerId = -1, position = pos };
            p.delta = pos - p.position;
            p.position = pos;
            var hit = RaycastTop(pos);
            var over = hit != null ? hit.gameObject : null;
            var cam = hit != null && hit.canvas != null && hit.canvas.renderMode != RenderMode.ScreenSpaceOverlay ? hit.canvas.worldCamera : null;
            p.enterEventCamera = cam;

            if (Input.GetMouseButtonDown(0))
            {
                p.eligibleForClick = true;
                p.pressPosition = pos;
                p.delta = Vector2.zero;
                p.pressEventCamera = cam;
                SetSelectedGameObject(ExecuteEvents.GetEventHandler<ISelectHandler>(over), p);
                var press = ExecuteEvents.ExecuteHierarchy(over, p, ExecuteEvents.pointerDownHandler);
                if (press == null) press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                float now = Time.unscaledTime;
                p.clickCount = press == p.pointerPress && now - p.clickTime < 0.3f ? p.clickCount + 1 : 1;
                p.clickTime = now;
                p.pointerPress = press;
                p.rawPointerPress = over;
                p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
                p.dragging = false;
            }
            if (p.pointerDrag != null && Input.GetMouseButton(0))
            {
                if (!p.dragging && (!p.useDragThreshold || (pos - p.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold))
                {
                    ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                    p.dragging = true;
                }
                if (p.dragging && p.IsPointerMoving())
                {
                    if (p.pointerPress != p.pointerDrag)
                    {
                        ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                        p.eligibleForClick = false;
                        p.pointerPress = null;
                        p.rawPointerPress = null;
                    }
                    ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                var clickTarget = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (p.pointerPress != null && p.pointerPress == clickTarget && p.eligibleForClick)
                    ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
                if (p.pointerDrag != null && p.dragging) ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
                p.eligibleForClick = false;
                p.pointerPress = null;
                p.rawPointerPress = null;
                p.pointerDrag = null;
                p.dragging = false;
            }
            if (over != p.pointerEnter)
            {
                ExecuteEvents.ExecuteHierarchy(p.pointerEnter, p, ExecuteEvents.pointerExitHandler);
                p.pointerEnter = over;
                ExecuteEvents.ExecuteHierarchy(over, p, ExecuteEvents.pointerEnterHandler);
            }
        }
    }
}
