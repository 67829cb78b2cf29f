/*
 * A building obstacle that shakes when hit, loses one HP for each finished shake and crashes when
 * HP reaches zero. Both Shake and Crash move people from currentPpl to pplToRelease and start the
 * release coroutine. That coroutine releases them one at a time on a timer and reschedules itself
 * until none remain. InitData must run on each placement, because it restores HP, people, flags
 * and collision checks.
 */
using UnityEngine;
using System.Collections;

public class Building : TriggerObstacle
{
	public Transform spriteTrans;
	
	public float shakeLevel;
	public int hpValue;
	public int pplValue;
	
	public int shakePpl;
	public int approachPpl;

	public Vector3[] exitPoints;

	[SerializeField]private float releaseTime;
	public float ReleaseTime{
		get { return releaseTime;}
		// Clamped to at least 0.05 seconds. Repeated Shake calls, and Crash setting it to 0,
		// therefore leave a short but nonzero release interval.
		set{ releaseTime = value; if(releaseTime<0.05f)releaseTime = 0.05f;}
	}
	[SerializeField]private int currentHP;
	[SerializeField]private int currentPpl;
	[SerializeField]private int pplToRelease;
	[SerializeField]private bool shaking;
	[SerializeField]private bool crashed;
	[SerializeField]private bool collided;
	[SerializeField]private bool releasing;
	
	[SerializeField]private tk2dSprite smokeSample;
	[SerializeField]private int[] smokeSpIDs;
	
	//in-game state
	private AudioObject crowdAudio;

	public override void SetTile (TileData pData, Vector3 levelPos)
	{
		data = pData;
		cachedTransform.localPosition = levelPos + Vector3.right * data.x + Vector3.up *data.y;
		InitData();
	}
	
	public void InitData()
	{
		shaking = false;
		crashed = isCrashed = false;
		collided = false;
		releasing = false;
		
		trigger.checkCollision = true;
		collTransfer.checkCollision = true;
		
		currentHP = hpValue;
		currentPpl = pplValue;
		pplToRelease = 0;
		
		spriteTrans.localPosition = Vector3.zero;
	}
	
	public void Shake()
	{
		if(shaking || crashed) return;
		shaking = true;
		
		StopCoroutine("UpdateShake");
		StartCoroutine(UpdateShake(shakeLevel, 0, 0.05f, 6, OnShakeEnd));
		
		ReleaseTime -= 0.1f;
		
		//release smoke
		AddSmoke();
		
		//release char
		AddCharToRelease(shakePpl);
	}
	
	void OnShakeEnd()
	{
		shaking = false;
		currentHP--;
		if(currentHP == 0)
			Crash();
	}
	
	/// <summary>
	/// Lerps the sprite between its start and a point shakeVal to the right, swapping the two ends
	/// every time seconds. Each swap also lowers both ends by crashVal/loopTime. With Crash's
	/// values of 10 over 20 swings, the sprite sinks 0.5 per swing, 10 in all, over about a second.
	/// </summary>
	IEnumerator UpdateShake(float shakeVal, float crashVal, float time, int loopTime, GameDelegate.VoidDelegate callBack)
	{
		float t = 0;
		float rate = 1/time;
		int loopCount = 0;
		Vector3 startVal = spriteTrans.localPosition;
		Vector3 endVal = spriteTrans.localPosition + Vector3.right * (shakeVal);
		
		Vector3 offsetValue = Vector3.up * (crashVal/loopTime);
		while(loopCount < loopTime)
		{
			t += Time.deltaTime * rate;
			if(t>1)
			{
				loopCount ++;
				t -= 1;
				Vector3 temp = startVal;
				startVal = endVal - offsetValue;
				endVal = temp - offsetValue;
			}
			spriteTrans.localPosition = Vector3.Lerp(startVal, endVal, t);
			yield return null;
		}
		callBack();
	}
	
	void AddSmoke()
	{
		Vector3 pos = Vector3.zero;
		pos.x = Random.Range(0, collTransfer.cachedCollider.size.x);
		pos.y = Random.Range(0,2)-1;
		
		tk2dSprite sp = Instantiate(smokeSample) as tk2dSprite;
		sp.gameObject.SetActive(true);
		sp.transform.parent = cachedTransform;
		sp.transform.localPosition = pos;
		
		sp.SetSprite(smokeSpIDs[Random.Range(0, smokeSpIDs.Length)]);
		StartCoroutine(UpdateSmoke(sp, 1f));
	}
	
	IEnumerator UpdateSmoke(tk2dSprite target, float time)
	{
		float t = 0;
		float rate = 1/time;
		
		while(t<1)
		{
			t += Time.deltaTime*rate;
			target.color = Color.white * t;
			yield return null;
		}
		
		while(t>0)
		{
			t -= Time.deltaTime*rate;
			target.color = Color.white * t;
			yield return null;
		}
		Destroy(target.gameObject);
	}
	
	public override void Crash ()
	{
		crashed = isCrashed = true;
		
		collTransfer.checkCollision = false;
		trigger.checkCollision = false;
		
		StopCoroutine("UpdateShake");
		StartCoroutine(UpdateShake(shakeLevel, 10, 0.05f, 20, CrashAnimationEnd));
		
		InGameManager.Instance.CrashedBuilding(this);
		ReleaseTime = 0;
		
		//release all char
		AddCharToRelease(currentPpl);
	}
	
	public override void CrashAnimationEnd ()
	{
	}
	
	protected override void HandleOnEnterTrigger (Collider2D coll)
	{
		base.HandleOnEnterTrigger (coll);
		// Cleared after the base step, so the trigger check stays off until InitData turns it back
		// on.
		trigger.checkCollision = false;
	}
	
	protected override void HandleOnAnyColliderEnter (Collider2D collValue)
	{
		if(!sendCollision) return;
		// A player hit is reported once per placement and never after a crash; hook hits are
		// reported on every contact.
		if(!collided && !crashed && collValue.gameObject.layer == (int)GameGlobal.GameLayer.Player)
		{
			collided = true;
			InGameManager.Instance.CollideBuilding(this);
		}
		else if(collValue.gameObject.layer == (int)GameGlobal.GameLayer.Hook)
		{
			InGameManager.Instance.AttackBuilding(this);
		}
	}
	
	void AddCharToRelease(int numOfChar)
	{
		// A request larger than the people left moves nobody, though release still starts for
		// anyone already queued.
		if(numOfChar <= currentPpl)
		{
			currentPpl -= numOfChar;
			pplToRelease += numOfChar;
		}
		StartReleaseCharacter();
	}
	
	void StartReleaseCharacter()
	{
		if(pplToRelease>0 && !releasing)
		{
			releasing = true;
			StartCoroutine(WaitForRelease());
		}
	}
	
	IEnumerator WaitForRelease()
	{
		// Waits between 80 and 120 percent of releaseTime (0.8 to 1.2 s for a releaseTime of 1 s),
		// or a fixed 0.1 s once crashed.
		float waitTime = Random.Range(releaseTime*0.8f, releaseTime*1.2f);
		if(isCrashed) waitTime = 0.1f;
		yield return new WaitForSeconds(waitTime);
		if(pplToRelease>0)
		{
			ReleaseCharacter();
			// Each wait releases one person and starts the next wait, so releasing stays true
			// until the queue is empty.
			StartCoroutine(WaitForRelease());
		}
		else
		{
			releasing = false;
			StopCoroutine("WaitForRelease");
		}
	}
	public void ReleaseCharacter()
	{
		// The crowd sound restarts only when no sound is held or the held one is no longer in use.
		if(crowdAudio == null || !crowdAudio.inUse) 
			crowdAudio = AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_CROWD);
		pplToRelease--;
		InGameManager.Instance.peopleManager.ReleaseCharacter(this);
	}
}
