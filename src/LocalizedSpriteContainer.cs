using System.Collections.Generic;
using UnityEngine;
using Gravity;

public class LocalizedSpriteContainer : MonoBehaviour
{
    public string[] fileNames;

    public SpriteTable merged;

    private Dictionary<string,Sprite> spriteDictionary;

    private void Awake()
    {
        spriteDictionary = new Dictionary<string, Sprite>();
    }
    
    private void OnDestroy()
    {
    }

    public Sprite GetSprite(string spriteName)
    {
        // The merged table wins; the local dictionary is only a fallback when merged is unset or
        // has no sprite of that name.
        if (merged != null)
        {
            Sprite sprite = merged.GetSprite(spriteName);

            if (sprite != null)
            {
                return sprite;
            }
        }

        Sprite ret = null;
        // An unknown name gives null rather than throwing.
        spriteDictionary.TryGetValue(spriteName, out ret);

        return ret;
    }
}
