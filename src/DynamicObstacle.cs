/*
 * An obstacle whose inner target transform is placed targetPos above it on each placement. Once
 * the trigger fires, the target slides back to its origin over tweenDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class DynamicObstacle : TriggerObstacle 
{
	public Transform targetTransform;
	
	public float tweenDuration;
	public float targetPos;
	public int loopTime;
	
	public string spName;
	
	public EasingMode easingMode;
	public EasingType easingType;
	
	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
		SetSprite(data.info.stringVal);
		
		targetTransform.localPosition = Vector3.up * targetPos;
		
		isCrashed = false;
	}
	
	protected override void HandleOnEnterTrigger (Collider2D coll)
	{
		base.HandleOnEnterTrigger (coll);
		PlayTriggerAnimation();
	}
	
	public void PlayTriggerAnimation()
	{
		StartCoroutine(MoveTile(targetTransform.localPosition, tweenDuration));
	}
	
	IEnumerator MoveTile(Vector3 startPos, float time)
	{
		float t=0;
		// Lerp clamps t, so the last frame lands exactly on zero; a tweenDuration of 0.5 s gives a
		// rate of 2 and about half a second of motion.
		float rate = 1/time;
		
		while(t<1)
		{
			t += Time.deltaTime * rate;
			targetTransform.localPosition = Vector3.Lerp(startPos, Vector3.zero, t);
			yield return null;
		}
	}
	
	public void SetSprite(string pName)
	{
		spName = pName;
		if(!string.IsNullOrEmpty(spName))
			sprite.SetSprite(spName);		
	}
}
