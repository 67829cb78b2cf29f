using UnityEngine;

public class TriggerObstacle : Obstacle 
{
	public CollisionTransfer trigger;
	public float triggerDistance;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
		
		// This adds the handler again on every placement, on top of the one added in OnEnable.
		trigger.OnAnyColliderEnter += HandleOnEnterTrigger;
		
		SetTriggerDistance(data.info.floatVal);
		
		isCrashed = false;
	}
	
	override public void OnEnable()
	{
		base.OnEnable();
		trigger.OnAnyColliderEnter += HandleOnEnterTrigger;
	}
	
	override public void OnDiable()
	{
		base.OnDiable();
		trigger.OnAnyColliderEnter -= HandleOnEnterTrigger;
	}
	
	protected virtual void HandleOnEnterTrigger(Collider2D coll)
	{
		// The body collider only reports hits after the player reaches the trigger, so distant
		// tiles never send a collision.
		collTransfer.checkCollision = sendCollision;
	}
	
	public void SetTriggerDistance(float floatVal)
	{
		// floatVal sets the trigger's x offset, which is how far ahead the obstacle reacts.
		Vector2 pos = trigger.cachedCollider.center;
		pos.x = floatVal;
		trigger.cachedCollider.center = pos;
	}	
}
