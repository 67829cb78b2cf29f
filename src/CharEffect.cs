/*
 * Plays a one-shot effect at its parent's origin. It may pick a random sprite from effectSpIDs,
 * then a coroutine grows the sprite from zero to full scale over scaleTime seconds. Next it
 * enlarges the sprite to 1.5 while fading alpha to zero over fadeTime seconds, and passes its
 * transform to the callback. Unlike BGEffect, it has no random position or start delay.
 */
using UnityEngine;
using System.Collections;

public class CharEffect : MonoBehaviour 
{
	public tk2dSprite				effectSp;
	public Transform				cachedTransform;
	public int[]					effectSpIDs;
	
	public void PlayEffect( float scaleTime, float fadeTime, GameDelegate.TransformDelegate callback )
	{
		cachedTransform.localPosition = Vector3.zero;
		
		if( effectSpIDs.Length > 0 )
		{
			int rndSpIndex= Random.Range(0, effectSpIDs.Length );
			effectSp.SetSprite( effectSpIDs[rndSpIndex] );
		}
		
		StartCoroutine( IEnumeratorPlayEffect(scaleTime, fadeTime, callback ) );
	}
	
	private IEnumerator IEnumeratorPlayEffect( float scaleTime, float fadeTime, GameDelegate.TransformDelegate callback )
	{
		float t = 0.0f;
		float rate = 1.0f / scaleTime;
		
		cachedTransform.localScale = Vector3.zero;
		effectSp.color = Color.white;
		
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
			effectSp.color = Color.white - (Color.black * Mathf.Lerp(0.0f, 1.0f, t ) );
			yield return null;
		}
		
		callback(cachedTransform);
	}
}
