/*
 * Plays one background decoration. PlayEffect puts it at a random x on its parent and may pick a
 * random sprite from effectSpIDs, then starts a coroutine. The coroutine waits up to delayMax
 * seconds, grows the sprite from zero to full size, then enlarges it while fading it out, and
 * hands its transform to the callback for recycling.
 */
using UnityEngine;
using System.Collections;

public class BGEffect : MonoBehaviour 
{
	public tk2dSprite				effectSp;
	public Transform				cachedTransform;
	public int[]					effectSpIDs;
	public float					randXFrom;
	public float					randXTo = 20.0f;
	public float					delayMax = 3.0f;
	
	public void PlayEffect( float scaleTime, float fadeTime, GameDelegate.TransformDelegate callback )
	{
		Vector3 pos = Vector3.zero;
		pos.x = Random.Range(randXFrom, randXTo);
		cachedTransform.localPosition = pos;
		
		float rndDelay = Random.Range(0.0f , delayMax);
		if( effectSpIDs.Length > 0 )
		{
			int rndSpIndex= Random.Range(0, effectSpIDs.Length );
			effectSp.SetSprite( effectSpIDs[rndSpIndex] );
		}
		
		
		StartCoroutine( IEnumeratorPlayEffect( rndDelay , scaleTime, fadeTime, callback ) );
	}
	
	private IEnumerator IEnumeratorPlayEffect( float delay , float scaleTime, float fadeTime, GameDelegate.TransformDelegate callback )
	{
		float t = 0.0f;
		float rate = 1.0f / scaleTime;
		
		// Reset before the delay so a reused instance stays invisible at scale zero, and opaque,
		// while it waits.
		cachedTransform.localScale = Vector3.zero;
		effectSp.color = Color.white;
		
		yield return new WaitForSeconds(delay);
		while( t <= 1.0f )
		{
			t += rate * Time.deltaTime;
			cachedTransform.localScale = Vector3.one * Mathf.Lerp(0.0f, 1.0f, t );	
			yield return null;
		}
		
		t = 0.0f;
		rate = 1.0f / fadeTime;
		while( t <= 1.0f )
		{
			t += rate * Time.deltaTime;
			cachedTransform.localScale = Vector3.one * Mathf.Lerp(1.0f, 1.5f, t );	
			// Color.black is (0,0,0,1), so only alpha drops; at t = 0.5 alpha is 0.5 and scale is
			// 1.25.
			effectSp.color = Color.white - (Color.black * Mathf.Lerp(0.0f, 1.0f, t ) );
			yield return null;
		}
		
		callback(cachedTransform);
	}
}
