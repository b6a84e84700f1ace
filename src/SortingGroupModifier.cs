/*
 * Adjusts the sorting order one subtree receives from an enclosing SortingGroup: Relative adds
 * value to the base, Override ignores the base. The result goes to the renderers gathered in Awake
 * and to this object's own Canvas.
 */
using UnityEngine;

public class SortingGroupModifier : MonoBehaviour 
{
    public bool applyToRenderers = true;
    public enum ModifyType
    {
        Relative,
        Override,
    }

    public ModifyType modifyType;
    public int value;
    private Renderer[] renderers;
    private Canvas canvas;

    private void Awake()
    {
        if (applyToRenderers)
        {
            renderers = GetComponentsInChildren<Renderer>(true);
        }
        canvas = GetComponent<Canvas>();
    }

    public void ApplySortingOrder(int baseValue)
    {
        // For example, base 20 with Relative and value 3 gives 23, while Override with value 100
        // gives 100 whatever the base.
        int finalSortingOrder = 0;
        if (modifyType == ModifyType.Relative)
        {
            finalSortingOrder = baseValue + value;
        }
        else if (modifyType == ModifyType.Override)
        {
            finalSortingOrder = value;
        }
        
        // Unlike SortingGroup, renderers that were not gathered in Awake are skipped rather than
        // collected here.
        if (applyToRenderers && renderers != null)
        {
            foreach (Renderer renderer in renderers)
            {
                renderer.sortingOrder = finalSortingOrder;
            }
        }

        if (canvas != null)
        {
            canvas.sortingOrder = finalSortingOrder;
        }
    }
}
