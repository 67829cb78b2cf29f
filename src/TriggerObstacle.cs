/*
 * An obstacle with a second, separate trigger whose horizontal offset comes from the tile's float
 * value. Entering that trigger sets, from sendCollision, whether the main collision transfer
 * checks collisions.
 */
using UnityEngine;

public class TriggerObstacle : Obstacle 
{
	public CollisionTransfer trigger;
	public float triggerDistance;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
		
		// Removed first, so a placement keeps the single handler that OnEnable added.
		trigger.OnAnyColliderEnter -= HandleOnEnterTrigger;
		trigger.OnAnyColliderEnter += HandleOnEnterTrigger;
		
		SetTriggerDistance(data.info.floatVal);
		
		isCrashed = false;
	}
	
	override public void OnEnable()
	{
		base.OnEnable();
		trigger.OnAnyColliderEnter += HandleOnEnterTrigger;
	}
	
	override public void OnDisable()
	{
		base.OnDisable();
		trigger.OnAnyColliderEnter -= HandleOnEnterTrigger;
	}
	
	protected virtual void HandleOnEnterTrigger(Collider2D coll)
	{
		collTransfer.checkCollision = sendCollision;
	}
	
	public void SetTriggerDistance(float floatVal)
	{
		// Only the trigger collider's centre x changes; a floatVal of 5 puts it 5 units along
		// local x from the tile.
		Vector2 pos = trigger.cachedCollider.center;
		pos.x = floatVal;
		trigger.cachedCollider.center = pos;
	}	
}
