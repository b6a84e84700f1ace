/*
 * Caches the required Image on start and runs OnLocalize once, which logs a warning on this object
 * when spriteName is empty.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[DisallowMultipleComponent]
public class ImageLocalize : MonoBehaviour
{
    public string spriteName;

    public bool nativeSize = true;

    private Image target;

    private void Start()
    {
        target = GetComponent<Image>();

        OnLocalize();
    }

    private void OnDestroy()
    {
    }

    private void OnLocalize()
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            Debug.LogWarning("SpriteName is null", gameObject);
            return;
        }
    }
}
