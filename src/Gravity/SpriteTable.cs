using System.Collections.Generic;
using UnityEngine;

namespace Gravity
{
    /// <summary>
    /// Asset holding sprites gathered from folders (see SpriteTableConfig); looked up by sprite name.
    /// </summary>
    public class SpriteTable : ScriptableObject
    {
        public List<Sprite> sprites = new List<Sprite>();

        private Dictionary<string, Sprite> spriteDictionary;

        /// <summary>
        /// Null when the table has no sprite of that name.
        /// </summary>
        public Sprite GetSprite(string spriteName)
        {
            if (spriteDictionary == null)
            {
                spriteDictionary = new Dictionary<string, Sprite>();
                foreach (Sprite sprite in sprites)
                {
                    if (sprite != null)
                    {
                        spriteDictionary[sprite.name] = sprite;
                    }
                }
            }

            Sprite ret = null;
            spriteDictionary.TryGetValue(spriteName, out ret);
            return ret;
        }
    }
}
