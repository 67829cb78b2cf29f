/*
 * A trigger obstacle placed like its base that only records the animation name from the tile's
 * string value; nothing here plays it.
 */
using UnityEngine;
//animated trap
public class FrameObstacle : TriggerObstacle 
{
	public tk2dSpriteAnimator animater;
	
	public string aniName;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
		SetAnimation(data.info.stringVal);	
		
		isCrashed = false;
	}
	
	protected override void HandleOnEnterTrigger (Collider2D coll)
	{
		base.HandleOnEnterTrigger (coll);
	}
	
	public void SetAnimation(string pName)
	{
		aniName = pName;
	}
}
