/*
 * Makes sure a scene has an EventSystem for UI input, with the given drag threshold in pixels.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace HyperCasual
{
    public static class InputUtility
    {
        public static void CreateEventSystem(int dragThreshold)
        {
            var eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            }
            eventSystem.pixelDragThreshold = dragThreshold;
        }
    }
}
