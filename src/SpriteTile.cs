/*
 * A tile whose sprite comes from its tile string and can be moved to another sprite collection
 * under the same sprite name.
 */
using UnityEngine;

public class SpriteTile : Tile 
{
	public tk2dSprite sprite;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		base.SetTile (pData, levelPos);
		sprite.SetSprite(pData.info.stringVal);
	}
	
	public virtual void SetSpriteData(tk2dSpriteCollectionData currentSpColData)
	{
		if(sprite!= null && !sprite.UsesSpriteCollection(currentSpColData))
		{
			sprite.SetSprite(currentSpColData, sprite.CurrentSprite.name);
		}
	}
}
