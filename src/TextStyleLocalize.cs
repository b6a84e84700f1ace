/*
 * Caches the required Text component on start, then calls OnLocalize, which performs no action.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextStyleLocalize : MonoBehaviour
{
    private Text target;

    private void Start()
    {
        target = GetComponent<Text>();
        OnLocalize();
    }

    private void OnDestroy()
    {
    }

    private void OnLocalize()
    {
    }
}
