// Stand-in for 2D Toolkit's sprites (tk2d library): tk2dBaseSprite, tk2dSprite and tk2dSlicedSprite keep the
// sprite collection, sprite id and colour they are given; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild
{
    [SerializeField]
    private tk2dSpriteCollectionData collection;
    [SerializeField]
    private int _spriteId;
    [SerializeField]
    private Color _color = Color.white;
    [SerializeField]
    private int _sortingOrder;

    public tk2dSpriteCollectionData Collection
    {
        get { return collection; }
        set { collection = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public int SortingOrder
    {
        get { return _sortingOrder; }
        set { _sortingOrder = value; }
    }

    /// <summary>The definition of the sprite shown, or null while the sprite has no collection.</summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (collection == null || collection.spriteDefinitions == null) return null;
            if (_spriteId < 0 || _spriteId >= collection.spriteDefinitions.Length) return null;
            return collection.spriteDefinitions[_spriteId];
        }
    }

    public void SetSprite(int newSpriteId)
    {
        if (collection == null || collection.spriteDefinitions == null || newSpriteId < 0 || newSpriteId >= collection.spriteDefinitions.Length)
        {
            Debug.LogError("SetSprite - Sprite id " + newSpriteId + " not found in collection on " + name);
            return;
        }
        _spriteId = newSpriteId;
    }

    public void SetSprite(string spriteName)
    {
        if (collection == null)
        {
            Debug.LogError("SetSprite - no sprite collection on " + name + " for sprite " + spriteName);
            return;
        }
        _spriteId = collection.GetSpriteIdByName(spriteName);
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        collection = newCollection;
        SetSprite(newSpriteId);
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        SetSprite(spriteName);
    }

    public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
    {
        return collection == spriteCollection;
    }

    /// <summary>tk2d rebuilds the sprite's mesh here; there is no mesh.</summary>
    public void ForceBuild()
    {
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}
