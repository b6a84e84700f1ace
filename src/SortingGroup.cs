/*
 * Pushes one sorting order through a panel: to its child renderers, its own Canvas, then every
 * child SortingGroupModifier, each of which derives its own value. Awake gathers renderers and
 * modifiers once, inactive children included, so children added later are not picked up.
 * ScreenManagerEx calls ApplySortingOrder with index times panelOrderStep.
 */
using UnityEngine;
using UnityEngine.UI;

public class SortingGroup : MonoBehaviour
{
    public bool applyToRenderers = true;
    private int currentSortingOrder = 0;
    private Renderer[] renderers;
    private SortingGroupModifier[] modifiers;
    private Canvas canvas;
    private void Awake()
    {
        if (applyToRenderers)
        {
            renderers = GetComponentsInChildren<Renderer>(true);
        }
        modifiers = GetComponentsInChildren<SortingGroupModifier>(true);
        canvas = GetComponent<Canvas>();
    }
    public void ApplySortingOrder(int newValue)
    {
        currentSortingOrder = newValue;

        if (applyToRenderers)
        {
            // If applyToRenderers was switched on after Awake, renderers is still null here,
            // so gather them now, inactive children included.
            if (renderers == null)
            {
                renderers = GetComponentsInChildren<Renderer>(true);
            }
            foreach (Renderer renderer in renderers)
            {
                renderer.sortingOrder = newValue;
            }
        }

        if (canvas != null)
        {
            canvas.sortingOrder = newValue;
        }

        // Modifiers run last, so where they share a Canvas or renderers with this group, their
        // value wins.
        foreach (SortingGroupModifier modifier in modifiers)
        {
            modifier.ApplySortingOrder(newValue);
        }
    }

}
