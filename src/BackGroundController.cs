/*
 * Drives the layered background. SetBackgrounds loads a GameBackGroundData into the LoopBackground
 * layers and, when asked, starts a coroutine that keeps spawning pooled BGEffect instances under
 * one chosen layer. SetBackgroundsWithFade covers the scene with fadeSP, swaps the data while it
 * is covered, then uncovers it. The effect pool is built in Start, so effect handling expects
 * Start to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class BackGroundController : MonoBehaviour 
{
	[SerializeField] private LoopBackground[]				backgrounds;
	[SerializeField] private tk2dSlicedSprite				fadeSP;
	
	[SerializeField] private int 							baseZOrdar = -10;
	
	[SerializeField] private BGEffect 						bgEffectPrefab;
	[SerializeField] private Transform						bgEffectRoot;
	[SerializeField] private bool							createEffect;
	private SpawnPool effectPool;
	
	[SerializeField] private List<BGEffect> 				effectList = new List<BGEffect>();
	
	public void SetBackgrounds( GameBackGroundData bcData )
	{
		for( int i = 0;i < backgrounds.Length; i++ )
		{
			// Layers past the data's bgOrders are disabled, and bgSpeeds is read with the same
			// index.
			if( i < bcData.bgOrders.Length )
			{
				backgrounds[i].SetBackground( bcData.bgSpColData , i, bcData.bgOrders[i], bcData.bgSpeeds[i] );	
			}
			else
			{
				backgrounds[i].Disable();
			}
			backgrounds[i].ignoreSpeedFactor = false;
		}
		
		
		// Flags were cleared for every layer above, so only the indices listed here end up
		// ignoring the speed factor.
		foreach( int idx in bcData.ignoreSpeedFactors )
		{
			backgrounds[ idx ].ignoreSpeedFactor = true;
		}
		
		if( bcData.useEffect )
		{
			createEffect = true;
			bgEffectRoot = backgrounds[ bcData.effectRootIdx ].transform;
			// Started by name so StopCoroutine by name can stop it; a running one is stopped first.
			StopCoroutine("IEnumeratorCreateEffect");
			StartCoroutine("IEnumeratorCreateEffect" , bcData.effectInterval );
		}
		else if( createEffect )
		{
			StopCoroutine("IEnumeratorCreateEffect");
			createEffect = false;
			effectPool.DespawnAll();
		}
	}
	
	void Start()
	{
		CreatePool();
	}
	
	public void CreatePool()
	{
		effectPool = PoolManager.Pools.Create( name, gameObject );
		PrefabPool pool  = new PrefabPool(bgEffectPrefab.cachedTransform);
		pool.limitFIFO = true;
		effectPool.CreatePrefabPool( pool );
	}
	
	public void ChangeBGSpeedFactor( float Factor )
	{
		for( int i = 0;i < backgrounds.Length; i++ )
		{
			backgrounds[i].charSpeed = Factor;
		}
	}
	
	public void SetBackgroundsWithFade( GameBackGroundData bcData , GameDelegate.VoidDelegate callback )
	{
		FadeOut(()=>
		{
			SetBackgrounds( bcData );
			FadeIn( callback );
		});
	}
	
	public void FadeIn( GameDelegate.VoidDelegate callback )
	{
		// fadeSP alpha goes from 1 to 0 over 0.3 seconds, which reveals the scene; FadeOut runs
		// the reverse and covers it.
		StartCoroutine( UpdateFade( 0.0f, 1.0f , 0.3f , callback ) );
	}
	
	public void FadeOut( GameDelegate.VoidDelegate callback )
	{
		StartCoroutine( UpdateFade( 1.0f, 0.0f , 0.3f , callback ) );
	}
	
	private IEnumerator UpdateFade( float startVal , float endVal , float time , GameDelegate.VoidDelegate fadeDelegate )
	{
		float t = 0.0f;
		float rate = 1.0f / time;
		
		while( t < 1.0f )
		{
			t += Time.deltaTime * rate;
			// Only alpha changes: it becomes 1 minus the lerped value, so startVal 1, endVal 0 at
			// t = 0.25 gives alpha 0.25.
			fadeSP.color = Color.white - (Color.black * Mathf.Lerp(startVal ,endVal ,t));
			yield return null;
		}
		
		fadeDelegate();
	}
	
	/*Auto platform and Effect*/
	private IEnumerator IEnumeratorCreateEffect( float effectInterval )
	{
		// createEffect is checked once per spawn, so clearing it ends the loop after the current
		// wait. Each effect grows for 3 seconds, fades for 1, then despawns itself back to the
		// pool.
		while( createEffect )
		{
			BGEffect effect = effectPool.Spawn( bgEffectPrefab.cachedTransform ).GetComponent<BGEffect>();
			effect.cachedTransform.parent = bgEffectRoot;
			effect.PlayEffect( 3.0f, 1.0f, (Transform trans)=>
			{
				effectPool.Despawn( trans );
			});
			yield return new WaitForSeconds( effectInterval );
		}
	}
	
}
