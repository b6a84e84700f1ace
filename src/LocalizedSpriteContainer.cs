/*
 * Gathers sprites from Resources sprite sheets into a name lookup and registers itself as the
 * localization sprite container, answering GetSprite from the merged table first and the lookup
 * second.
 */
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

        // Each file is a sprite sheet under Resources; its sprites are found by their own names.
        foreach (string fileName in fileNames)
        {
            foreach (Sprite sprite in Resources.LoadAll<Sprite>(fileName))
            {
                // Later sheets overwrite earlier sprites with the same name.
                spriteDictionary[sprite.name] = sprite;
            }
        }

        HoleBall.Localization.Instance.SpriteContainer = this;
    }
    
    private void OnDestroy()
    {
        // Only clears the registration if it still points here, so a newer container is left in
        // place.
        if (HoleBall.Localization.Instance.SpriteContainer == this)
        {
            HoleBall.Localization.Instance.SpriteContainer = null;
        }
    }

    public Sprite GetSprite(string spriteName)
    {
        if (merged != null)
        {
            Sprite sprite = merged.GetSprite(spriteName);

            if (sprite != null)
            {
                return sprite;
            }
        }

        Sprite ret = null;
        // Returns null when neither source has the name.
        spriteDictionary.TryGetValue(spriteName, out ret);

        return ret;
    }
}
