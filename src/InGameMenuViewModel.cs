/*
 * Publishes this view model to BindingManager under BindName on Start and withdraws it when
 * destroyed.
 */
using Gravity.DataBinding;
using UnityEngine;

public class InGameMenuViewModel : BindableMonoBehaviour
{
    public const string BindName = "InGameMenuViewModel";
    private void Start()
    {
        BindingManager.Instance.AddSource(this,BindName);
    }

    private void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
    }
}
