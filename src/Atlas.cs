/*
 * On Awake, loads every sprite under Resources/Atlases named after AtlasTexture and indexes them
 * by sprite name, so GetSprite is a dictionary lookup that returns null for unknown names.
 */
using System.Collections.Generic;

using UnityEngine;

public class Atlas : MonoBehaviour
{
    public Texture2D AtlasTexture;

    private Dictionary<string, Sprite> SpriteDictionary = new Dictionary<string, Sprite>();

    private void Awake()
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>("Atlases/" + this.AtlasTexture.name);

        for (int i = 0; i < sprites.Length; ++i)
        {
            // Add throws if two sprites share a name.
            this.SpriteDictionary.Add(sprites[i].name, sprites[i]);
        }
    }

    public Sprite GetSprite(string spriteName)
    {
        if (this.SpriteDictionary.ContainsKey(spriteName))
        {
            return this.SpriteDictionary[spriteName];
        }

        return null;
    }
}
