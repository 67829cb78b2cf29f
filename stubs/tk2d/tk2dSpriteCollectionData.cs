// Stand-in for 2D Toolkit's sprite collection and sprite definition (tk2d library): a collection holds the
// definitions of its sprites by id (name and untrimmed bounds); no texture.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public string assetName = "";
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    /// <summary>
    /// The id of the sprite of that name. With no art to check against, a name the collection does not hold yet
    /// is added as a new definition, so the sprite keeps the name it was given.
    /// </summary>
    public int GetSpriteIdByName(string spriteName)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
        {
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == spriteName) return i;
        }
        tk2dSpriteDefinition[] grown = new tk2dSpriteDefinition[spriteDefinitions.Length + 1];
        spriteDefinitions.CopyTo(grown, 0);
        grown[spriteDefinitions.Length] = new tk2dSpriteDefinition { name = spriteName };
        spriteDefinitions = grown;
        return spriteDefinitions.Length - 1;
    }
}

[System.Serializable]
public class tk2dSpriteDefinition
{
    public string name;
    /// <summary>Centre and size of the sprite before trimming, in world units.</summary>
    public Vector3[] untrimmedBoundsData = new Vector3[] { Vector3.zero, Vector3.zero };

    public Bounds GetUntrimmedBounds()
    {
        return new Bounds(untrimmedBoundsData[0], untrimmedBoundsData[1]);
    }
}
