/*
 * Base for obstacles. It reports the first collision from its collision transfer to the game
 * manager and, on Crash, flings the tile away while spinning it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Obstacle : SpriteTile
{
	public enum ObstaclesType
	{
		Basic = 0,
		StaticObs = 1,
		DynamicObs = 2,
	}

	public CollisionTransfer collTransfer;
	public bool isCrashed;
	
	public bool sendCollision = true;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		base.SetTile (pData, levelPos);
		isCrashed = false;
	}
	
	virtual public void OnEnable()
	{		
		collTransfer.OnAnyColliderEnter += HandleOnAnyColliderEnter;
	}
	
	virtual public void OnDisable()
	{
		collTransfer.OnAnyColliderEnter -= HandleOnAnyColliderEnter;
	}
	
	virtual public void Crash()
	{
		PlayCrashAnimation();	
	}
	
	public void PlayCrashAnimation()
	{
		// Moves the tile 100 units right and 20 up over one second while rotating it 720 degrees
		// per second, then calls CrashAnimationEnd.
		StartCoroutine(CrashTile(cachedTransform.localPosition, 
			cachedTransform.localPosition + new Vector3(100, 20,0),
			720, 1f));
	}
	
	IEnumerator CrashTile(Vector3 startPos, Vector3 endPos, float rotateSpeed, float time)
	{
		float t=0;
		float rate = 1/time;
		
		while(t<1)
		{
			t += Time.deltaTime * rate;
			cachedTransform.localPosition = Vector3.Lerp(startPos, endPos, t);
			cachedTransform.Rotate(Vector3.back, Time.deltaTime * rotateSpeed);
			yield return null;
		}
		CrashAnimationEnd();
	}
	
	virtual public void CrashAnimationEnd()
	{
		
	}
	
	virtual protected void HandleOnAnyColliderEnter(Collider2D collValue)
	{
		// isCrashed limits each placement to at most one reported collision; SetTile clears it.
		if(isCrashed) return;
		if(!sendCollision) return;
		isCrashed = true;
		InGameManager.Instance.CollideObstacle(this);
	}
}
