/*
 * A fixed obstacle whose collider height comes from the tile's float value and whose sprite comes
 * from its string value.
 */
using UnityEngine;

public class StaticObstacle : Obstacle 
{
	public float height;
	public string spName;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
		
		SetHeight(data.info.floatVal);
		SetSprite(data.info.stringVal);
		isCrashed = false;
	}
	
	void SetHeight(float pVal)
	{
		height = pVal;
		Vector2 temp = collTransfer.cachedCollider.size;
		temp.y = height;
		collTransfer.cachedCollider.size = temp;
		
		temp = collTransfer.cachedCollider.center;
		// Centring the box at half its height keeps its bottom at local y 0, so a height of 3
		// spans 0 to 3.
		temp.y = height/2;
		collTransfer.cachedCollider.center = temp;
	}
	
	public void SetSprite(string pName)
	{
		spName = pName;
		if(!string.IsNullOrEmpty(spName))
			sprite.SetSprite(spName);		
	}
}
