/*
 * A block tile whose collider starts off on each placement and turns on when its top trigger fires
 * first. A hit on the left trigger before that only marks the block triggered, so the collider
 * then stays off.
 */
using UnityEngine;

public class BlockAdv : SpriteTile
{
	public TileTrigger topTrigger;
	public TileTrigger leftTrigger;
	public BoxCollider2D cachedCollider;
	
	public bool triggered;
	
	private void OnEnable()
	{
		topTrigger.onTriggerTileCollider += HandleOnTriggerTop;	
		leftTrigger.onTriggerTile += HandleOnTriggerLeft;
	}
	
	void HandleOnTriggerLeft ()
	{
		if(triggered) return;
		
		triggered = true;
	}

	private void HandleOnTriggerTop (Collider2D coll)
	{
		if(!triggered)
			cachedCollider.enabled = true;
		
		triggered = true;
	}
	
	private void OnDisable()
	{
		topTrigger.onTriggerTileCollider -= HandleOnTriggerTop;
		leftTrigger.onTriggerTile -= HandleOnTriggerLeft;
	}
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		base.SetTile(pData, levelPos);
		triggered = false;
		
		// A negative intVal makes the collider a trigger instead of a solid box.
		if(pData.info.intVal<0)
			cachedCollider.isTrigger = true;
		else
			cachedCollider.isTrigger = false;
		
		cachedCollider.enabled = false;
	}
}
